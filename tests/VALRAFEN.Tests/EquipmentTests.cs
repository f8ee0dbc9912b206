/*
 * Starts a whole Equipment in a run folder, finds the threads its parts hold by reflection, and
 * checks that disposing the equipment ends each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace VALRAFEN.Tests
{
    public class EquipmentTests
    {
        private static IEnumerable<Thread> PartThreads(Equipment equipment)
        {
            // Only public fields of Equipment count as parts; each part's type chain is walked one
            // level at a time with DeclaredOnly, since private fields declared in a base type are
            // not returned through the derived type.
            foreach (FieldInfo part in typeof(Equipment).GetFields())
            {
                object value = part.GetValue(equipment);
                for (Type type = value?.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        // Only fields declared as Thread and not null are found, so threads held
                        // in fields of other types are not checked.
                        if (field.FieldType == typeof(Thread) && field.GetValue(value) is Thread thread)
                        {
                            yield return thread;
                        }
                    }
                }
            }
        }

        [Fact]
        public void StartAndDisposeEndsEveryThread()
        {
            using (new RunFolder())
            {
                Equipment equipment = new Equipment();
                // Threads are collected right after construction, so one stored later is not in
                // the list.
                List<Thread> threads = PartThreads(equipment).ToList();
                // The pause gives the parts time to start before at least one thread must be seen
                // alive.
                Thread.Sleep(1000);
                Assert.False(equipment.IsDisposed);
                Assert.Contains(threads, t => t.IsAlive);

                equipment.Dispose();

                Assert.True(equipment.IsDisposed);
                // Each thread gets up to 20 seconds to end after Dispose.
                Assert.All(threads, t => Assert.True(t.Join(TimeSpan.FromSeconds(20)), "a thread still runs"));
            }
        }
    }
}
