/*
 * Tests four serial drivers, PiLaser, Chiller, E5CC and FFU, as Equipment creates them. Each
 * driver talks over a Pty to a PiLaserStandIn, ChillerStandIn, E5CCStandIn or FFUStandIn.
 * WithDevice starts Equipment in a RunFolder before the port exists and waits for the driver's
 * disconnect alarm when it has one. It then opens the Pty under the COM name and the device on its
 * path, clears the alarm so the driver reopens, and runs the test. Afterwards it disposes
 * Equipment and requires each driver's t_statusUpdate thread to end within 10 s.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using VALRAFEN.Alarm;
using VALRAFEN.Module;
using VALRAFEN.StandIns;
using Xunit;

using static VALRAFEN.Tests.Machine;

namespace VALRAFEN.Tests
{
    /// <summary> PiLaser, Chiller, E5CC and FFU as Equipment creates them, against their stand-ins. </summary>
    public class SerialDevice1Tests
    {
        /// <summary>
        /// Default of 20 s for every wait in this class.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, double seconds = 20) => Machine.WaitFor(condition, seconds);


        /// <summary>
        /// Starts Equipment while the port is missing (waits for the driver's disconnect alarm, if it has one), then
        /// brings up the port and the stand-in (and clears that alarm): the driver reconnects as its code does it.
        /// </summary>
        private static void WithDevice<T>(string port, AlarmCode? disconnected, Func<string, T> create, Action<Equipment, T> test)
            where T : StandIn
        {
            // Equipment is created inside the run folder, with its config files in the working
            // directory.
            using (new RunFolder())
            {
                Equipment equipment = new Equipment();
                try
                {
                    if (disconnected != null)
                    {
                        // Waiting for the alarm shows the driver found no port before the port
                        // exists.
                        Assert.True(WaitFor(() => Occurred(equipment, disconnected.Value)), "no disconnect alarm");
                    }
                    // The Pty is disposed after the device class, since the inner using block ends
                    // first.
                    using (Pty pty = new Pty(port))
                    using (T standIn = create(pty.DevicePath))
                    {
                        if (disconnected != null)
                        {
                            equipment.alarmManager.Clear(); // the driver opens its port again only once the alarm is cleared
                        }
                        test(equipment, standIn);
                        // Disposing here, while the port and device are still up, lets the check
                        // below see the polling threads end; the second Dispose in finally covers
                        // failures before this point.
                        equipment.Dispose();
                        foreach (ComPort driver in new ComPort[] { equipment.piLaser, equipment.chiller, equipment.e5cc, equipment.ffu })
                        {
                            // t_statusUpdate is a private field read by reflection; the threads of
                            // all four drivers must end, not only the one under test.
                            Thread thread = (Thread)driver.GetType().GetField("t_statusUpdate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(driver);
                            Assert.True(thread.Join(TimeSpan.FromSeconds(10)));
                        }
                    }
                }
                finally
                {
                    equipment.Dispose();
                }
            }
        }

        // Reads are retried (WaitFor) with their expected value: on a loaded machine a reply can miss the driver's 0.5 s.
        [Fact]
        public void PiLaserPollRaisesReportedFaultsAndSetCurrentIsGuarded()
        {
            // The fault values set in the device must raise the four laser alarms listed below,
            // including AL_0132, while AL_0103 stays absent.
            WithDevice("COM12", null, path => new PiLaserStandIn(path) { SoftFaults = 0x04, BoardFaults = 0x01, GeneralAlarms = 0x08 }, (equipment, standIn) =>
            {
                PiLaser piLaser = equipment.piLaser;
                PiLaserStatus status = piLaser.CurrentPiLaserStatus;
                AlarmCode[] reported = { AlarmCode.AL_0102_LASER_SOFT_FAULT_SHUTTER_INTERLOCK, AlarmCode.AL_0104_LASER_BOARD_FAULT_MAIN,
                    AlarmCode.AL_0119_LASER_GENERAL_ALARM_FLOW, AlarmCode.AL_0132_LASER_HARD_FAULT };
                Assert.True(WaitFor(() => reported.All(code => Occurred(equipment, code)) && status.CurrentSystemStatus.PowerOn && status.CurrentBoardFaults.Main));
                Assert.False(Occurred(equipment, AlarmCode.AL_0103_LASER_SOFT_FAULT_LOW_EXT_FREQUENCY));

                // WriteSetCurrent is refused while the LDD is off (AL_0078), then while the
                // shutter is closed (AL_0079); only with both on is 12.34 accepted.
                Assert.False(piLaser.WriteSetCurrent(5));
                Assert.True(Occurred(equipment, AlarmCode.AL_0078_LDD_IS_NOT_ON));
                Assert.True(piLaser.WriteEnableLdd(true));
                Assert.True(WaitFor(() => piLaser.ReadStatus() && status.CurrentSystemStatus.LddOn));
                Assert.False(piLaser.WriteSetCurrent(5));
                Assert.True(Occurred(equipment, AlarmCode.AL_0079_SHUTTER_IS_NOT_OPEN));
                Assert.True(piLaser.WriteEnableShutter(true));
                Assert.True(WaitFor(() => piLaser.ReadStatus() && status.CurrentSystemStatus.ShutterEnabled));
                Assert.True(piLaser.WriteSetCurrent(12.34));
                // 12.34 comes back both as the set current and as the actual current, within
                // 0.001.
                Assert.True(WaitFor(() => piLaser.ReadSetCurrent() && Math.Abs(status.SetCurrent - 12.34) < 0.001));
                Assert.True(WaitFor(() => piLaser.ReadActualCurrent() && Math.Abs(status.ActualCurrent - 12.34) < 0.001));
                Assert.True(WaitFor(() => piLaser.ReadEnableShutter() && status.EnableShutter && piLaser.ReadEnableLdd() && status.EnableLdd));
                // While the current is not zero, turning off the shutter or the LDD is refused
                // with AL_0080, and the status still shows both on.
                Assert.False(piLaser.WriteEnableShutter(false));
                Assert.False(piLaser.WriteEnableLdd(false));
                Assert.True(Occurred(equipment, AlarmCode.AL_0080_SET_CURRENT_IS_NOT_ZERO));
                Assert.True(WaitFor(() => piLaser.ReadStatus() && status.CurrentSystemStatus.ShutterEnabled && status.CurrentSystemStatus.LddOn));
            });
        }

        [Fact]
        public void PiLaserWritesReadBack()
        {
            WithDevice("COM12", null, path => new PiLaserStandIn(path) { BoardFaults = 0x01 }, (equipment, standIn) =>
            {
                PiLaser piLaser = equipment.piLaser;
                PiLaserStatus status = piLaser.CurrentPiLaserStatus;
                Assert.True(WaitFor(() => status.CurrentBoardFaults.Main));
                // Each write is followed by the matching read, retried until the status holds the
                // written value.
                Assert.True(piLaser.WriteDutyControlMode(DutyControlModeType.Track));
                Assert.True(WaitFor(() => piLaser.ReadDutyControlMode() && status.DutyControlMode == DutyControlModeType.Track));
                Assert.True(piLaser.WritePrf(123456));
                Assert.True(WaitFor(() => piLaser.ReadPrf() && status.Prf == 123456));
                Assert.True(piLaser.WriteTemperatureSetPoint(TemperaturePointType.THG, 51.5));
                Assert.True(WaitFor(() => piLaser.ReadTemperatureSetPoint(TemperaturePointType.THG) && Math.Abs(status.ThgTemperatureSetPoint - 51.5) < 0.001));
                Assert.True(piLaser.WriteDutyControlWidth(12.3));
                Assert.True(WaitFor(() => piLaser.ReadDutyControlWidth() && Math.Abs(status.DutyControlWidth - 12.3) < 0.001));
                Assert.True(piLaser.WriteGateSource(SourcesType.EXT));
                Assert.True(WaitFor(() => piLaser.ReadGateSource() && status.GateSource == SourcesType.EXT));
                // WriteSystemReset clears the board fault set in the device, seen as Main going
                // false.
                Assert.True(piLaser.WriteSystemReset());
                Assert.True(WaitFor(() => piLaser.ReadBoardFaults() && !status.CurrentBoardFaults.Main));
                Assert.True(WaitFor(() => piLaser.ReadNetworkAddress()));
                // The network address comes back as zero-padded dotted strings.
                Assert.Equal(("192.168.001.020", "255.255.255.000", "192.168.001.001"), (status.IpAddress, status.SubnetMask, status.Gateway));
            });
        }

        [Fact]
        public void ChillerStatusAlarmsRunAndStop()
        {
            WithDevice("COM10", AlarmCode.AL_0061_CHILLER_DISCONNECTED, path => new ChillerStandIn(path), (equipment, standIn) =>
            {
                Chiller chiller = equipment.chiller;
                standIn.AlarmFlags[0] = 1 << 0 | 1 << 13; // low level in tank, reserved
                standIn.AlarmFlags[1] = 1 << 1;           // compressor over load
                standIn.AlarmFlags[2] = 1 << 0;           // water leakage
                Assert.True(WaitFor(() => Occurred(equipment, AlarmCode.AL_0431_CHILLER_WATER_LEAKAGE)));
                // Four alarm bits are set but only three chiller alarms in 400–499 occur: the
                // reserved bit raises none.
                Assert.Equal(new[] { 400, 416, 431 }, equipment.alarmManager.OccurredAlarms.ToArray()
                    .Select(x => (int)x.Code).Where(c => c >= 400 && c < 500).OrderBy(c => c));
                // Before Run, the discharge temperature is 25 against a set temperature of 20.
                Assert.Equal(25.0, chiller.CirculatingFluidDischargeTemperature, 3);
                Assert.Equal(20.0, chiller.CirculatingFluidSetTemperature, 3);
                Assert.False(chiller.statusFlag1.RunFlag);

                chiller.Run();
                // Once running, the discharge temperature settles within 0.01 of the set 20, and
                // the pressure reads 0.35.
                Assert.True(WaitFor(() => chiller.statusFlag1.RunFlag && Math.Abs(chiller.CirculatingFluidDischargeTemperature - 20.0) < 0.01));
                Assert.Equal(0.35, chiller.CirculatingFluidDischargePressure, 3);
                chiller.Stop();
                Assert.True(WaitFor(() => !chiller.statusFlag1.RunFlag));
            });
        }

        [Fact]
        public void E5CCReadsCurrentTemperature()
        {
            WithDevice("COM6", AlarmCode.AL_0054_TEMPCONTROLER_DISCONNECTED, path => new E5CCStandIn(path) { Temperature = 26 }, (equipment, standIn) =>
            {
                // The polled Temperature picks up 26; the change to -10 is read by a direct
                // ReadCurrentTemperature, which checks a negative value.
                Assert.True(WaitFor(() => equipment.e5cc.Temperature == 26));
                standIn.Temperature = -10;
                Assert.True(WaitFor(() => equipment.e5cc.ReadCurrentTemperature() == -10));
            });
        }

        [Fact]
        public void FFUWritemmAqSVIsAcknowledged()
        {
            WithDevice("COM8", AlarmCode.AL_0055_FFU_DISCONNECTED, path => new FFUStandIn(path), (equipment, standIn) =>
            {
                Assert.True(WaitFor(() => equipment.ffu.IsOpen));
                // The write is retried until it is acknowledged, and the device records the set
                // value 5.0.
                Assert.True(WaitFor(() => equipment.ffu.WritemmAqSV(5.0)));
                Assert.Equal(5.0, standIn.SetValue, 3);

                // status byte and pressure of a unit (FFUStatus)
                FFUStatus unit = equipment.ffu.FFU_Status[1];
                // ChangeStatus decodes a status byte: 0x80 gives remote control mode, and 0x00
                // gives no LCU connection.
                unit.ChangeStatus(0x80);
                Assert.True(unit.Remote_Control_Mode && !unit.No_Connection_LCU);
                unit.ChangeStatus(0x00);
                Assert.True(unit.No_Connection_LCU && !unit.Remote_Control_Mode);
                // The first argument is the low byte and the second is the high byte.
                unit.SetmmAq(0x05, 0x01);
                Assert.Equal(2.61, unit.mmAq, 3);   // 0x0105 / 100
            });
        }
    }
}
