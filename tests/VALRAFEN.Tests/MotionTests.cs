using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using System.Threading;
using VALRAFEN.Alarm;
using VALRAFEN.Module;
using Xunit;

using static VALRAFEN.Tests.Machine;

namespace VALRAFEN.Tests
{
    /// <summary> PowerPmacCtrl, Chamber positions and Scanner against the native stand-ins (stubs/native). </summary>
    public class MotionTests
    {
        [DllImport("RTC5DLLx64.dll")]
        private static extern void standin_set_error(uint code);

        /// <summary>
        /// Takes milliseconds and converts them for Machine.WaitFor, which takes seconds: the
        /// default 5000 becomes 5 s, and a 1000 passed in becomes 1 s.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int milliseconds = 5000) => Machine.WaitFor(condition, milliseconds / 1000.0);

        /// <summary> Runs a job on a new Equipment in a run folder, once its PMAC is connected and has been polled. </summary>
        private static void WithEquipment(Action<Equipment> job)
        {
            using (new RunFolder())
            {
                Equipment equipment = new Equipment();
                try
                {
                    // The T axis reporting servo on is taken as the sign that the controller is
                    // connected and its status has been read at least once; jobs start only after
                    // that.
                    Assert.True(WaitFor(() => equipment.powerPmac.GetAxisStatus(PmacAxis.T_Axis, AxisStatus.ServoOn)), "PMAC not polled");
                    job(equipment);
                }
                finally { equipment.Dispose(); }
            }
        }

        [Fact]
        public void ChamberMovesToTeachPositions()
        {
            WithEquipment(equipment =>
            {
                PowerPmacCtrl pmac = equipment.powerPmac;
                // The first Y teach value, 150, is the centre position checked further down.
                Assert.Equal(new double[] { 150, 300, 100 }, pmac.GetAxisTeachData(PmacAxis.Y_Axis, EnTeachData.General));
                Assert.True(equipment.chamber.MoveLoadPosition());
                Assert.True(WaitFor(() => equipment.chamber.IsLoadPosition && equipment.chamber.IsInposition));

                Assert.True(equipment.chamber.MoveCenterPosition());
                // Moving from load to centre runs Y in the negative direction, and while the move
                // is under way the chamber is neither in position nor at the centre.
                Assert.True(WaitFor(() => !equipment.chamber.IsInposition && pmac.GetAxisActualSpeed(PmacAxis.Y_Axis) < 0));
                Assert.False(equipment.chamber.IsCenterPosition);
                Assert.True(WaitFor(() => equipment.chamber.IsInposition));
                Assert.True(equipment.chamber.IsCenterPosition);
                Assert.False(equipment.chamber.IsLoadPosition);
                Assert.Equal(150, pmac.GetAxisActualPos(PmacAxis.Y_Axis));
                Assert.Equal(0, pmac.GetAxisActualSpeed(PmacAxis.Y_Axis));
                // The in-position tolerance lies between 0.9 and 1.1: 150.9 against 150 counts as
                // in position, and 151.1 does not.
                Assert.True(pmac.InpositionCheck(150, 150.9) && !pmac.InpositionCheck(150, 151.1));

                Assert.True(equipment.chamber.MovePowerMeterPosition());
                Thread.Sleep(100);
                Assert.True(equipment.chamber.AllStop());
                Thread.Sleep(100);
                double stoppedAt = pmac.GetAxisActualPos(PmacAxis.Y_Axis);
                Assert.True(equipment.chamber.IsInposition && !equipment.chamber.IsPowerMeterPosition);
                // AllStop 100 ms into the power meter move leaves Y stopped short. Being more than
                // 0.5 from the centre at 150 shows the axis moved, and IsPowerMeterPosition being
                // false shows it did not arrive.
                Assert.InRange(stoppedAt, 60.5, 149.5);
            });
        }

        [Fact]
        public void PmacMoveRelJogStopAndServoHome()
        {
            WithEquipment(equipment =>
            {
                PowerPmacCtrl pmac = equipment.powerPmac;
                double x = pmac.GetAxisActualPos(PmacAxis.X_Axis);
                Assert.True(pmac.MoveRel(PmacAxis.X_Axis, 10, 300, 10));
                // The second MoveRel argument is the distance: X must end 10 past where it
                // started, within 1e-9.
                Assert.True(WaitFor(() => Math.Abs(pmac.GetAxisActualPos(PmacAxis.X_Axis) - (x + 10)) < 1e-9));

                Assert.True(pmac.MoveJog(PmacAxis.X_Axis, 50, MotionDirection.Minus));
                // A minus jog at 50 must carry X below x + 9, more than 1 below the relative
                // move's end point, before MoveXYTStop halts it.
                Assert.True(WaitFor(() => pmac.GetAxisActualPos(PmacAxis.X_Axis) < x + 9));
                Assert.True(pmac.MoveXYTStop());
                Thread.Sleep(100);
                Assert.True(pmac.GetAxisStatus(PmacAxis.X_Axis, AxisStatus.InPos));

                // servo off: the controller refuses a move, the reply raises its alarm
                Assert.True(pmac.ServoOnOff(PmacAxis.T_Axis, false));
                Assert.True(WaitFor(() => !pmac.GetAxisStatus(PmacAxis.T_Axis, AxisStatus.ServoOn)));
                Assert.False(pmac.MoveJog(PmacAxis.T_Axis, 10, MotionDirection.Plus));
                Assert.True(Occurred(equipment, AlarmCode.AL_0302_POWER_PMAC_INVALID_COMMAND));
                Assert.True(pmac.ServoOnOff(PmacAxis.T_Axis, true));
                Assert.True(pmac.MoveAbs(PmacAxis.T_Axis, 20, 90, 10));
                // With servo on again, the same axis accepts an absolute move to 20.
                Assert.True(WaitFor(() => pmac.GetAxisActualPos(PmacAxis.T_Axis) == 20));

                Assert.True(pmac.StartHomming(PmacAxis.T_Axis));
                // Homing must be seen in progress before it completes; completed homing leaves T
                // at 0 with the progress flag cleared.
                Assert.True(WaitFor(() => pmac.GetAxisStatus(PmacAxis.T_Axis, AxisStatus.HomeInProgress)));
                Assert.False(pmac.GetAxisStatus(PmacAxis.T_Axis, AxisStatus.HomeComplete));
                Assert.True(WaitFor(() => pmac.GetAxisStatus(PmacAxis.T_Axis, AxisStatus.HomeComplete)));
                Assert.Equal(0, pmac.GetAxisActualPos(PmacAxis.T_Axis));
                Assert.False(pmac.GetAxisStatus(PmacAxis.T_Axis, AxisStatus.HomeInProgress));
            });
        }

        [Fact]
        public void PmacLimitRaisesAlarmAndClears()
        {
            WithEquipment(equipment =>
            {
                PowerPmacCtrl pmac = equipment.powerPmac;
                Assert.True(pmac.MoveJog(PmacAxis.Y_Axis, 3000, MotionDirection.Minus));
                // A fast minus jog drives Y into its negative hardware limit, and only the
                // negative limit alarm may appear.
                Assert.True(WaitFor(() => Occurred(equipment, AlarmCode.AL_0320_MOTOR_Y_NEGATIVE_LIMIT)));
                Assert.True(pmac.GetAxisStatus(PmacAxis.Y_Axis, AxisStatus.NLimit_HW));
                Assert.True(pmac.GetAxisStatus(PmacAxis.Y_Axis, AxisStatus.LimitStop));
                Assert.False(Occurred(equipment, AlarmCode.AL_0321_MOTOR_Y_POSITIVE_LIMIT));

                // Clears the controller's error state. Afterwards an absolute move back to 0 is
                // accepted, and both limit flags are off once Y is there.
                pmac.ClearErrorAll();
                Assert.True(pmac.MoveAbs(PmacAxis.Y_Axis, 0, 3000, 10));
                Assert.True(WaitFor(() => pmac.GetAxisActualPos(PmacAxis.Y_Axis) == 0));
                Assert.False(pmac.GetAxisStatus(PmacAxis.Y_Axis, AxisStatus.NLimit_HW));
                Assert.False(pmac.GetAxisStatus(PmacAxis.Y_Axis, AxisStatus.LimitStop));
            });
        }

        [Fact]
        public void PmacSavesMotorData()
        {
            WithEquipment(equipment =>
            {
                // Changes the X Align teach position in memory only; the value has to survive
                // SaveMotorData and LoadMotorData for the test to pass.
                equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Align].Position = 123.5;
                Assert.True(equipment.powerPmac.SaveMotorData());
                equipment.powerPmac.LoadMotorData();
                Assert.Equal(123.5, equipment.powerPmac.GetAxisTeachData(PmacAxis.X_Axis, EnTeachData.Align)[0]);
            });
        }

        [Fact]
        public void PmacStaysDisconnectedWithoutMotorData()
        {
            using (new RunFolder())
            {
                string motorData = "C:/VALRAFEN/Config/MotorData/MotorData.xml";
                // Deletes the motor data file inside this run folder before Equipment starts, so
                // the controller never connects and raises the disconnect alarm instead.
                File.Delete(motorData);
                Equipment equipment = new Equipment();
                try
                {
                    Assert.True(WaitFor(() => Occurred(equipment, AlarmCode.AL_0060_POWER_PMAC_DISCONNECTED)));
                    Assert.False(equipment.powerPmac.IsOpen());

                    // Restores the file from the test output directory. LoadMotorData on the
                    // running Equipment is then enough for it to connect.
                    File.Copy(Path.Combine(AppContext.BaseDirectory, motorData), motorData);
                    equipment.powerPmac.LoadMotorData();
                    Assert.True(WaitFor(() => equipment.powerPmac.IsOpen()));
                }
                finally { equipment.Dispose(); }
            }
        }

        /// <summary> Loads the program a second time with no native library to be found. </summary>
        private sealed class WithoutNativeLibraries : AssemblyLoadContext
        {
            /// <summary>
            /// A collectible context with its own loads, so the program loaded into it is a second
            /// copy with its own types.
            /// </summary>
            public WithoutNativeLibraries() : base(isCollectible: true) { }

            /// <summary>
            /// Every native library request from assemblies in this context fails, so the program's
            /// first native call throws DllNotFoundException.
            /// </summary>
            protected override IntPtr LoadUnmanagedDll(string unmanagedDllName) => throw new DllNotFoundException(unmanagedDllName);
        }

        [Fact]
        public void PmacLibraryMissingRaisesDisconnected()
        {
            using (new RunFolder())
            {
                Assembly program = new WithoutNativeLibraries().LoadFromAssemblyPath(typeof(Equipment).Assembly.Location);
                // This Equipment comes from the second copy and is a different type from the
                // test's Equipment, so it is created by name and reached only through reflection.
                object equipment = Activator.CreateInstance(program.GetType(typeof(Equipment).FullName));
                try
                {
                    object alarmManager = equipment.GetType().GetField("alarmManager").GetValue(equipment);
                    IList alarms = (IList)alarmManager.GetType().GetField("OccurredAlarms").GetValue(alarmManager);
                    // Alarm codes are compared by their ToString text, because the AlarmCode enum
                    // in the second copy is not the test's AlarmCode.
                    bool disconnected()
                    {
                        for (int i = 0; i < alarms.Count; i++)
                        {
                            if (alarms[i].GetType().GetProperty("Code").GetValue(alarms[i]).ToString() == "AL_0060_POWER_PMAC_DISCONNECTED") return true;
                        }
                        return false;
                    }
                    // Passes when the failed native load shows up as the controller disconnect
                    // alarm.
                    Assert.True(WaitFor(disconnected));
                }
                finally { ((IDisposable)equipment).Dispose(); }
            }
        }

        [Fact]
        public void ScannerRunsScanList()
        {
            WithEquipment(equipment =>
            {
                Scanner scanner = equipment.scanner;
                Assert.True(scanner.Initialize());
                Assert.True(scanner.IsInitialized);
                Assert.True(scanner.SetScannerDelay() && scanner.SetLaserTiming() && scanner.SetLaserDelays());
                Assert.True(scanner.SetJumpMarkSpeed(100, 100));
                Assert.True(scanner.ClearScanList());
                scanner.AddScanList(ScanMode.JUMP, -20, 0);
                scanner.AddScanList(ScanMode.MARK, 20, 0);
                // The stored X of the second entry, the mark to 20, is 209715 rather than 20, so
                // AddScanList converts the value before storing it.
                Assert.Equal(209715, scanner.GetScanList()[1].X);

                // jump 20 mm, mark 40 mm, return 20 mm at 100 mm/s: busy for about 0.8 s, laser on while marking
                Assert.True(scanner.ExcuteScanList(true));
                Assert.True(scanner.GetBusy());
                // The laser must come on within 1 s of starting, while the card still reports
                // busy.
                Assert.True(WaitFor(() => scanner.GetLaserOn(), 1000));
                Assert.True(scanner.IsBusy);
                Assert.True(WaitFor(() => !scanner.GetBusy(), 2000));
                // Once the list has run out, the card is idle and the laser is off again.
                Assert.False(scanner.GetLaserOn());

                // LaserOn and LaserOff switch the laser outside any list.
                scanner.LaserOn();
                Assert.True(scanner.GetLaserOn());
                scanner.LaserOff();
                Assert.False(scanner.GetLaserOn());

                // The list is started again with false, and Stop cuts it short once the laser is
                // on, leaving the card neither busy nor lasing.
                Assert.True(scanner.ExcuteScanList(false));
                Assert.True(WaitFor(() => scanner.GetLaserOn(), 1000));
                Assert.True(scanner.Stop());
                Assert.False(scanner.GetBusy() || scanner.GetLaserOn());
                Assert.True(scanner.GetEncoder());
            });
        }

        [Fact]
        public void ScannerCardErrorsRaiseAlarms()
        {
            WithEquipment(equipment =>
            {
                Scanner scanner = equipment.scanner;
                // 1u << 3 sets the error value 8. With it Initialize fails and raises only the
                // no-response alarm, not the no-board alarm.
                standin_set_error(1u << 3);
                Assert.False(scanner.Initialize());
                Assert.True(Occurred(equipment, AlarmCode.AL_0803_RTC5_NO_RESPONSE_FROM_BOARD));
                Assert.False(Occurred(equipment, AlarmCode.AL_0800_RTC5_NO_BOARD_FOUND));

                // A correction file that does not exist makes Initialize fail with the file open
                // alarm.
                scanner.CorrectionFilePath = "missing.ct5";
                Assert.False(scanner.Initialize());
                Assert.True(Occurred(equipment, AlarmCode.AL_0832_RTC5_FILE_OPEN_ERROR));

                // With the path set back to null, Initialize succeeds again.
                scanner.CorrectionFilePath = null;
                Assert.True(scanner.Initialize());
                Assert.True(scanner.IsInitialized);

                // Clears the alarms because the file open alarm was already raised above; without
                // this, the next check would pass whatever Initialize(string) did.
                equipment.alarmManager.Clear();
                Assert.False(scanner.Initialize("missing.ct5"));   // the file given, not the stored one
                Assert.True(Occurred(equipment, AlarmCode.AL_0832_RTC5_FILE_OPEN_ERROR));
            });
        }
    }
}
