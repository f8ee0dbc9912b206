/*
 * Starts the equipment and blocks the main thread until Ctrl+C or SIGTERM, then disposes the
 * equipment so its polling threads end before the process exits.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace VALRAFEN
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            ManualResetEvent exit = new ManualResetEvent(false);
            // Setting Cancel keeps the process from terminating at once, so control returns past
            // WaitOne and Dispose runs.
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; exit.Set(); };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; exit.Set(); }))
            {
                Equipment equipment = new Equipment();
                Console.WriteLine("VALRAFEN started. Ctrl+C to stop.");
                exit.WaitOne();
                equipment.Dispose();
            }
            Console.WriteLine("VALRAFEN stopped.");
            return 0;
        }
    }
}
