using System;
using System.Threading;
using VALRAFEN.Alarm;
using VALRAFEN.Module;
using VALRAFEN.StandIns;
using Xunit;

using static VALRAFEN.Tests.Machine;

namespace VALRAFEN.Tests
{
    /// <summary> Attenuator, GR200, PreAligner and PowerMeter as Equipment creates them, against their stand-ins. </summary>
    public class SerialDevice2Tests
    {
        /// <summary>
        /// Turns a false result from Machine.WaitFor into a test failure reading "timed out". A
        /// condition that never holds then fails after the given seconds, 10 by default, rather
        /// than leaving the test waiting.
        /// </summary>
        private static void WaitFor(Func<bool> condition, double seconds = 10) => Assert.True(Machine.WaitFor(condition, seconds), "timed out");


        private static void WithEquipment(Action<Equipment> job)
        {
            Equipment equipment = new Equipment();
            try
            {
                job(equipment);
            }
            finally
            {
                equipment.Dispose();
            }
        }

        /// <summary> Starts an asynchronous pre-aligner command; it holds IsRunEnable false until it ends. </summary>
        private static void Run(PreAligner preAligner, Action command)
        {
            command();
            // This is checked straight after the call, so the command must clear IsRunEnable
            // before returning; if it cleared it only later, this assertion would fail.
            Assert.False(preAligner.IsRunEnable);
            WaitFor(() => preAligner.IsRunEnable);
        }

        [Fact]
        public void AttenuatorMovesStopsHomesAndTakesSettings()
        {
            using (new RunFolder())
            using (Pty pty = new Pty("COM11"))
            using (new AttenuatorStandIn(pty.DevicePath))
            {
                WithEquipment(equipment =>
                {
                    Attenuator attenuator = equipment.attenuator;
                    // MotorEnable turning true is the sign that the attenuator's port is open and
                    // its state has been read.
                    WaitFor(() => attenuator.MotorEnable);

                    attenuator.MoveAbsolute(45f);
                    // Position and angle only count once the motor reports Stopped, so a matching
                    // position passed during the move does not end the wait.
                    WaitFor(() => attenuator.MotorState == Attenuator.MotorRunState.Stopped && attenuator.IsAttenuatorAngleCorrect(45f));
                    Assert.Equal(45.0, attenuator.Degree);

                    attenuator.MoveRelative(-10.0);
                    // A relative move of -10 degrees from 45 must land on an exact step count, and
                    // the degree read back is 35.008, not exactly 35.
                    WaitFor(() => attenuator.MotorState == Attenuator.MotorRunState.Stopped && attenuator.Position == 1950 - 433);
                    Assert.Equal(35.008, attenuator.Degree);

                    // The target is far enough away that the move is still running when Stop is
                    // sent, which lets the test see Running first.
                    attenuator.MoveAbsolute(1000000);
                    WaitFor(() => attenuator.MotorState == Attenuator.MotorRunState.Running);
                    attenuator.Stop();
                    WaitFor(() => attenuator.MotorState == Attenuator.MotorRunState.Stopped);
                    // The stopped position must lie past where the last move left it (1950 - 433 =
                    // 1517) and short of the target, which shows that Stop cut the move off.
                    Assert.InRange(attenuator.Position, 1600, 999999);

                    attenuator.Home();
                    WaitFor(() => attenuator.Position == 0);

                    attenuator.SetMicroSteppingResolution(Attenuator.MicroSteppingResolution.SixteenStep);
                    attenuator.SetSpeed(70000);
                    attenuator.SetAcceleration(300);
                    attenuator.SetDeceleration(-1);
                    attenuator.SaveSetting();
                    // The values read back show clamping: speed 70000 comes back as 65000,
                    // acceleration 300 as 255 and deceleration -1 as 0. The wait allows up to 15
                    // seconds.
                    WaitFor(() => attenuator.SteppingResolution == Attenuator.MicroSteppingResolution.SixteenStep && attenuator.Speed == 65000 &&
                        attenuator.AccelerationValue == 255 && attenuator.DecelerationValue == 0, 15);
                });
            }
        }

        [Fact]
        public void GR200ValuesFollowTheDeviceAlsoThroughChamber()
        {
            using (new RunFolder())
            using (Pty pty = new Pty("COM7"))
            using (GR200StandIn device = new GR200StandIn(pty.DevicePath))
            {
                WithEquipment(equipment =>
                {
                    // The first pressure read back shows that the GR200 has been polled. The other
                    // readings, ChamberVacuumPressure included, are then checked together as one
                    // tuple.
                    WaitFor(() => equipment.gr200.MainCDAPressure == 0.55f);
                    Assert.Equal((-90f, 0.45f, 120f, -85f), (equipment.gr200.MainVacuumPressure, equipment.gr200.N2PTPressure,
                        equipment.gr200.MainCDAFlow, equipment.gr200.ChamberVacuumPressure));

                    device.Command(new[] { "5", "-60.5" });
                    WaitFor(() => equipment.chamber.ChamberVacuumPressure == -60.5f);
                    Assert.Equal(0.55f, equipment.chamber.MainCDAPressure);
                });
            }
        }

        [Fact]
        public void PreAlignerCommandsMoveTheAligner()
        {
            using (new RunFolder())
            using (Pty pty = new Pty("COM4"))
            using (PreAlignerStandIn device = new PreAlignerStandIn(pty.DevicePath))
            {
                device.Command(new[] { "wafer", "1", "0.2", "-0.1" });
                WithEquipment(equipment =>
                {
                    PreAligner preAligner = equipment.preAligner;
                    // Waiting for Version, the wafer and IsRunEnable together makes sure start-up
                    // has finished before any command is sent.
                    WaitFor(() => preAligner.Version == "V1.00" && preAligner.IsWaferExist && preAligner.IsRunEnable);
                    Assert.False(preAligner.IsHome);

                    preAligner.SetAlignOffset(1.5);
                    Run(preAligner, () => preAligner.Align(90));
                    preAligner.ReadPosition();
                    // The angle read back is the requested 90 plus the 1.5 offset set just before,
                    // giving 91.5.
                    Assert.Equal((0.2, -0.1, 91.5), (preAligner.PositionX, preAligner.PositionY, preAligner.PositionT));

                    Run(preAligner, () => preAligner.Again(45));
                    Run(preAligner, () => preAligner.Center());
                    preAligner.ReadPosition();
                    // Again(45) followed by Center leaves the angle at 45 + 1.5 = 46.5, so the
                    // offset applies to Again too and Center leaves the angle alone.
                    Assert.Equal(46.5, preAligner.PositionT);

                    Run(preAligner, () => preAligner.PinUp());
                    Run(preAligner, () => preAligner.VacuumOn());
                    // With the pins up, the vacuum command raises AL_0502; after PinDown the same
                    // command turns the vacuum on.
                    Assert.True(Occurred(equipment, AlarmCode.AL_0502_PREALIGNER_VACCUM_ERROR));
                    Run(preAligner, () => preAligner.PinDown());
                    Run(preAligner, () => preAligner.VacuumOn());
                    // ReadStatus is called before each IsVacuumOn check, so the flag reflects the
                    // device after the command.
                    preAligner.ReadStatus();
                    Assert.True(preAligner.IsVacuumOn);
                    Run(preAligner, () => preAligner.VacuumOff());
                    preAligner.ReadStatus();
                    Assert.False(preAligner.IsVacuumOn);

                    // Home must set IsHome and zero X, Y and T, read after explicit status and
                    // position queries.
                    Run(preAligner, () => preAligner.Home());
                    preAligner.ReadStatus();
                    preAligner.ReadPosition();
                    Assert.True(preAligner.IsHome);
                    Assert.Equal((0.0, 0.0, 0.0), (preAligner.PositionX, preAligner.PositionY, preAligner.PositionT));
                });
            }
        }

        [Fact]
        public void PreAlignerDeviceErrorsRaiseTheirAlarms()
        {
            using (new RunFolder())
            using (Pty pty = new Pty("COM4"))
            using (new PreAlignerStandIn(pty.DevicePath))
            {
                WithEquipment(equipment =>
                {
                    PreAligner preAligner = equipment.preAligner;
                    // No wafer is placed here, so only the version and run-enable state are
                    // awaited.
                    WaitFor(() => preAligner.Version == "V1.00" && preAligner.IsRunEnable);

                    // no wafer: "ALIGN 0.000\r" at once, "ERR 4\r" after the motion
                    Run(preAligner, () => preAligner.Align(0));
                    // Run still passes: IsRunEnable comes back true although the motion ended in
                    // an error, and that error shows up as the no-wafer alarm.
                    Assert.True(Occurred(equipment, AlarmCode.AL_0503_PREALIGNER_NO_WAFER));

                    // an answer without the echo
                    Assert.Equal("-1", preAligner.WriteRead("JUMP"));
                    // WriteRead returns "-1" for the reply without the echo, and the same exchange
                    // raises the command-error alarm.
                    Assert.True(Occurred(equipment, AlarmCode.AL_0515_PREALIGNER_COMMAND_ERROR));
                });
            }
        }

        [Fact]
        public void PowerMeterReadsEnergyAveragesAndResetsToEnergyMode()
        {
            using (new RunFolder())
            using (Pty pty = new Pty("COM3"))
            using (PowerMeterStandIn device = new PowerMeterStandIn(pty.DevicePath))
            {
                WithEquipment(equipment =>
                {
                    PowerMeter powerMeter = equipment.powerMeter;
                    WaitFor(() => powerMeter.IsOpen);
                    device.Command(new[] { "energy", "0.001" });
                    WaitFor(() => powerMeter.ReadEnergy() == 0.001);
                    device.Command(new[] { "energy", "0.003" });
                    WaitFor(() => powerMeter.ReadEnergy() == 0.003);
                    // 0.002 is the mean of the two readings, 0.001 and 0.003; the per-area average
                    // is checked alongside it.
                    Assert.Equal((0.002, 0.2), (powerMeter.MeasurementAverageEnergy, powerMeter.MeasurementAverageEnergyPerUnitArea));
                    powerMeter.ResetMeasurementsEnergy();
                    // ResetMeasurementsEnergy clears the average at once, with no wait.
                    Assert.Equal(0.0, powerMeter.MeasurementAverageEnergy);

                    // the sequence's reset: power mode, then the status thread puts it back to energy mode
                    WaitFor(() => powerMeter.Enable && powerMeter.CurrentMeasurementMode == PowerMeter.MeasurementMode.Energy);
                    // ResetEnergyMeter returns true when the device answers. Right after it the
                    // meter is disabled, in power mode, and reads energy 0.0.
                    Assert.True(powerMeter.ResetEnergyMeter());
                    Assert.False(powerMeter.Enable);
                    Assert.Equal(PowerMeter.MeasurementMode.Power, powerMeter.CurrentMeasurementMode);
                    Assert.Equal(0.0, powerMeter.ReadEnergy());
                    // Up to 15 seconds are allowed for the status thread to restore energy mode
                    // and enable the meter again.
                    WaitFor(() => powerMeter.Enable && powerMeter.CurrentMeasurementMode == PowerMeter.MeasurementMode.Energy, 15);
                });
            }
        }

        /// <summary> A power meter that answers "*3" (energy mode), its end "\r\n" arriving in two reads. </summary>
        private sealed class SplitReplyPowerMeter : SerialDevice
        {
            public SplitReplyPowerMeter(string path) : base(path)
            {
                // Incoming requests are taken as ending at "\r".
                Terminator = "\r";
            }

            public override string Name => "powermeter";

            protected override void Request(string request)
            {
                // Every request gets the same reply, sent in two writes: "*3\r" first and "\n"
                // about 50 ms later. The meter side must join a reply whose end arrives in two
                // reads.
                Send("*3\r");
                Thread.Sleep(50);
                Send("\n");
            }
        }

        [Fact]
        public void PowerMeterWithoutReplyOrWithSplitReply()
        {
            using (new RunFolder())
            using (Pty pty = new Pty("COM3"))
            {
                WithEquipment(equipment =>
                {
                    PowerMeter powerMeter = equipment.powerMeter;
                    WaitFor(() => powerMeter.IsOpen);
                    // With only the Pty and nothing behind it, both the reset and SetEnergyMode
                    // return false.
                    Assert.False(powerMeter.ResetEnergyMeter());   // nothing answers
                    Assert.False(powerMeter.SetEnergyMode());

                    // Once the split-reply device is attached, the meter must reach Enable in
                    // energy mode, which it can only do by reading "*3" despite the split end.
                    using (new SplitReplyPowerMeter(pty.DevicePath))
                    {
                        WaitFor(() => powerMeter.Enable && powerMeter.CurrentMeasurementMode == PowerMeter.MeasurementMode.Energy);
                    }
                });
            }
        }

        [Fact]
        public void MissingPortsRaiseDisconnectAlarmsAndReconnectAfterClear()
        {
            using (new RunFolder())
            {
                WithEquipment(equipment =>
                {
                    AlarmCode[] codes = { AlarmCode.AL_0053_ATTENUATOR_DISCONNECTED, AlarmCode.AL_0058_GR200_DISCONNECTED,
                        AlarmCode.AL_0051_PRE_ALIGNER_DISCONNECTED, AlarmCode.AL_0059_POWERMETER_DISCONNECTED };
                    // With no Pty at all, each of the four devices must raise its disconnect
                    // alarm. The wait lasts until every code has occurred.
                    WaitFor(() => Array.TrueForAll(codes, code => Occurred(equipment, code)));

                    using (Pty com11 = new Pty("COM11"))
                    using (Pty com7 = new Pty("COM7"))
                    using (Pty com4 = new Pty("COM4"))
                    using (Pty com3 = new Pty("COM3"))
                    using (new AttenuatorStandIn(com11.DevicePath))
                    using (new GR200StandIn(com7.DevicePath))
                    using (new PreAlignerStandIn(com4.DevicePath))
                    using (new PowerMeterStandIn(com3.DevicePath))
                    {
                        // no retry while the alarm stands
                        Thread.Sleep(500);
                        // Half a second after the ports appear, none of the four devices has
                        // reopened.
                        Assert.False(equipment.attenuator.IsOpen || equipment.gr200.IsOpen || equipment.preAligner.IsOpen || equipment.powerMeter.IsOpen);

                        // Clearing the alarms lets the devices reconnect. Each one is judged back
                        // by the same signs used in the single-device tests.
                        equipment.alarmManager.Clear();
                        WaitFor(() => equipment.attenuator.MotorEnable && equipment.gr200.MainCDAPressure == 0.55f &&
                            equipment.preAligner.Version == "V1.00" && equipment.powerMeter.IsOpen);
                        // Once the devices are back, none of the disconnect codes still counts as
                        // occurred.
                        Assert.DoesNotContain(codes, code => Occurred(equipment, code));
                    }
                });
            }
        }
    }
}
