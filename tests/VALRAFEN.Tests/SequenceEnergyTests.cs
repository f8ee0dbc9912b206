/*
 * Drives energy measurement, vision align, the energy drop check and attenuator calibration
 * through the running program's sequence. Each test checks the results in attenuator angle,
 * alarms, saved data and process log lines. Prepare writes short timings, mode flags, a
 * calibration table matching the power meter's model and recipe E, then waits for every device.
 * ManualProcess and AssertBackToWait run a chamber wafer and require PMC back at Wait with the
 * laser off. ProcessLog counts the process log lines written while it lives, and SetLaser changes
 * the power meter's energy mid-test to model a laser drop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VALRAFEN.Alarm;
using VALRAFEN.Info.AttenuatorCalInfo;
using VALRAFEN.Info.FoupInfo;
using VALRAFEN.Info.RecipeInfo;
using VALRAFEN.Info.WaferInfo;
using VALRAFEN.Parameter;
using Xunit;
using static VALRAFEN.Tests.Machine;

namespace VALRAFEN.Tests
{
    /// <summary> In-process energy measurement, vision align, energy drop check and attenuator calibration, each started
    /// by its public call on the running program's Equipment.sequence against the stand-ins. The power meter reads
    /// LaserEnergy × sin²(2 × attenuator angle); with a 1 mm × 1 mm beam the per-area energy is J × 100. </summary>
    public class SequenceEnergyTests
    {
        /// <summary>
        /// Full laser energy in J; with the 1 mm × 1 mm beam of recipe E this is 1 per unit area,
        /// which is also the drop check's target.
        /// </summary>
        private const double LaserEnergy = 0.01;

        /// <summary>
        /// The timings are cut to fractions of a second so each measurement step ends quickly;
        /// change runs after these values, so a test can override any of them before the single
        /// Save.
        /// </summary>
        private static Equipment Prepare(Machine machine, bool align, bool measure, double laserEnergy, Action<SettingParameter> change = null)
        {
            Equipment equipment = machine.Equipment;
            SettingParameter setting = equipment.settingParameterManager.SettingParameter;
            setting.EnergyMeterHeatingTime = 0.2;
            setting.EnergyMeasurementTime = 0.5;
            setting.EnergyMeasurmentStepAngle = 2;
            setting.EnergyDropCheckMeasurementTime = 0.5;
            setting.EnergyDropCheckTargetEnergy = LaserEnergy * 100;
            setting.AttenuatorCalCoolingTime = 0.2;
            setting.AttenuatorCalMeasurementTime = 0.5;
            change?.Invoke(setting);
            equipment.settingParameterManager.Save(setting);
            equipment.modeParameterManager.Save(new ModeParameter { AlignUse = align, EnergyMeasurementUse = measure });
            // Readings follow laserEnergy while the table below always assumes LaserEnergy, so a
            // lower value makes every reading fall short of the table. Row i holds angle 5i and
            // LaserEnergy × sin²(10i°), the power meter's model at that angle: row 9 gives 45° and
            // 0.01 J, and row 0 gives 0° and 0.
            SetLaser(machine, laserEnergy);

            // the table of this laser: 0..45° by 5°
            equipment.attenuatorCalInfo.SetAttenuatorCalData(Enumerable.Range(0, 10).Select(i => new AttenuatorCalData
            {
                AttenuatorAngle = i * 5,
                Energy = LaserEnergy * Math.Pow(Math.Sin(i * 10 * Math.PI / 180), 2)
            }).ToArray());
            // A single 20 × 20 area at Energy 0.5 with a 1 × 1 beam; every test here runs this as
            // recipe E.
            Recipe recipe = new Recipe { Name = "E", BeamWidth = 1, BeamHeight = 1 };
            recipe.AddProcessInfo(new ProcessInfo { StartX = 10, StartY = 30, Width = 20, Height = 20, Energy = 0.5 });
            equipment.recipeManager.SaveOrCreate(recipe);

            // All five devices must report ready within 30 s, otherwise the test fails with
            // "devices not ready" before any sequence call.
            Assert.True(WaitFor(() => equipment.robot.IsRunEnable && equipment.preAligner.IsRunEnable && equipment.powerMeter.Enable &&
                equipment.attenuator.IsOpen && equipment.visionControl.isConnected, 30), "devices not ready");
            return equipment;
        }

        private static void SetLaser(Machine machine, double energy)
        {
            // Invariant culture keeps the decimal point a dot, so 0.0085 is not sent as 0,0085
            // under another locale.
            machine.PowerMeter.Command(new[] { "energy", energy.ToString(CultureInfo.InvariantCulture) });
        }

        /// <summary> Processes a wafer with recipe E in the chamber (manual process) to its end </summary>
        private static void ManualProcess(Equipment equipment)
        {
            // The chamber wafer is written directly, with no robot transfer, so the manual process
            // finds a wafer with recipe E already in place.
            equipment.waferInfoManager.SetWaferInfo(WaferInfoManager.WaferNumbers.Chamber,
                new WaferInfo { IsStatus = WaferInfo.WaferStatus.Exist, RecipeName = "E" });
            Assert.True(equipment.sequence.ManualProcessStart());
            AssertBackToWait(equipment);
        }

        private static void AssertBackToWait(Equipment equipment)
        {
            // 60 s bounds the whole process, and the failure message names the PMC step it stopped
            // in.
            Assert.True(WaitFor(() => equipment.sequence.PmcStep == Sequence.PmcSteps.Wait, 60), "PMC at " + equipment.sequence.PmcStep);
            equipment.scanner.GetLaserOn();
            Assert.False(equipment.scanner.IsLaserOn);
        }


        /// <summary> The process log's lines while it lives (the log files stay in the first run folder of the test process) </summary>
        private sealed class ProcessLog : IDisposable
        {
            /// <summary>
            /// Add runs from the log's event and Count from the test thread, so both take the lock
            /// on the list.
            /// </summary>
            private readonly List<string> _lines = new List<string>();

            public ProcessLog()
            {
                // Subscribing to the shared Instance keeps every process log line written while
                // this object lives.
                EquipmentLogManager.Instance.ProcessLogAdded += Add;
            }

            private void Add(string line)
            {
                lock (_lines) _lines.Add(line);
            }

            public int Count(string part)
            {
                lock (_lines) return _lines.Count(line => line.Contains(part));
            }

            public void Dispose()
            {
                // Unsubscribing stops the shared Instance from holding this object and feeding it
                // lines after the test.
                EquipmentLogManager.Instance.ProcessLogAdded -= Add;
            }
        }

        [Fact]
        public void EnergyIsMeasuredAtTheTableAngleAndAfterTheWaferCountCorrectedForALaserDrop()
        {
            using (Machine machine = new Machine())
            using (ProcessLog log = new ProcessLog())
            {
                // Energy measurement is on and align is off; a wafer count cycle of 0 makes the
                // second wafer already over the cycle, so it is measured again.
                Equipment equipment = Prepare(machine, false, true, LaserEnergy, s => s.EnergyMeasurementWaferCountCycle = 0);

                // measured in range at the table's angle for 0.5 × 1 mm² / 100 = 0.005 J, then processed
                ManualProcess(equipment);
                // One measurement and one average: the laser matches the table, so the first
                // reading is in range.
                Assert.Equal((1, 1), (log.Count("Energy measurement success"), log.Count("Everage energy")));
                float angle = equipment.attenuatorCalInfo.GetAttenuatorAngleForEnergy(0.005);
                // Precision 1 compares to one decimal place. On the power meter's model, 0.005 J
                // needs sin²(2θ) = 0.5, so θ = 22.5°, between the table rows 20° and 25°.
                Assert.Equal(angle, equipment.attenuator.Degree, 1);
                Assert.True(equipment.chamber.WaferInfo.IsProcessComplete);

                // the laser drops by 15 %: measured again for the wafer count, out of range, corrected by 2°
                SetLaser(machine, LaserEnergy * 0.85);
                ManualProcess(equipment);
                // The second wafer adds one "Wafer count over", one success and two averages: the
                // out-of-range reading and the one taken after the correction.
                Assert.Equal((1, 2, 3), (log.Count("Wafer count over"), log.Count("Energy measurement success"), log.Count("Everage energy")));
                // The correction raises the angle by 2°, which gives more energy on the model's
                // rising slope below 45°.
                Assert.Equal(angle + 2, equipment.attenuator.Degree, 1);
                // A corrected measurement is not a failure, so AL_0081 must not occur.
                Assert.False(Occurred(equipment, AlarmCode.AL_0081_ENERGY_MEASUREMENT_FAIL));
            }
        }

        [Fact]
        public void EnergyOutOfRangeAfterTheRetriesRaisesAL0081AndEndsTheManualProcess()
        {
            using (Machine machine = new Machine())
            using (ProcessLog log = new ProcessLog())
            {
                // With half the laser energy and no retries, the run logs two averages, raises
                // AL_0081 and leaves the wafer unprocessed.
                Equipment equipment = Prepare(machine, false, true, LaserEnergy / 2, s => s.EnergyMeasurementRetryCount = 0);
                ManualProcess(equipment);
                Assert.True(Occurred(equipment, AlarmCode.AL_0081_ENERGY_MEASUREMENT_FAIL));
                Assert.Equal(2, log.Count("Everage energy"));
                Assert.False(equipment.chamber.WaferInfo.IsProcessComplete);
            }
        }

        [Fact]
        public void VisionAlignDetectsUntilAlignedAndOffsetsTheProcess()
        {
            using (Machine machine = new Machine())
            using (ProcessLog log = new ProcessLog())
            {
                // Align is on and energy measurement is off, so only the vision align is
                // exercised.
                Equipment equipment = Prepare(machine, true, false, LaserEnergy);
                // The vision reports the offsets 0.3, -0.2 and 0.1; the test expects -0.2 in the Y
                // position and 0.1 as the T position.
                machine.Vision.Command(new[] { "offset", "0.3", "-0.2", "0.1" });
                machine.LoadFoup(1, "1", "E");
                Assert.True(equipment.sequence.ProcessStart());

                Assert.True(WaitFor(() => equipment.sequence.PmcStep == Sequence.PmcSteps.ProcessRunning, 60), "PMC at " + equipment.sequence.PmcStep);
                double centerY = equipment.powerPmac.GetAxisTeachData(Module.PmacAxis.Y_Axis, Module.EnTeachData.CenterPosX)[0];
                // Y is expected at the taught center (read with the CenterPosX key for the Y axis
                // too) minus 0.2 plus 20, to three decimals, while the process runs.
                Assert.Equal(centerY - 0.2 + 20, equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.Y_Axis), 3);
                Assert.Equal(0.1, equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.T_Axis), 3);
                // The wafer must then finish and return, so port 1's foup reaches Complete.
                Assert.True(WaitFor(() => equipment.port1Foup.status == FoupStatus.Complete, 60), "TMC at " + equipment.sequence.TmcStep);

                // ready, then two detections (offset, aligned), each started after the vision's ready acknowledgements
                short[] align = machine.Vision.ReceivedCommands.Where(command => command < 1000).ToArray();
                // Each detection is the four commands 200–203, and there are two of them; "Align
                // complete" is logged only once.
                Assert.Equal(new short[] { 100, 101, 200, 201, 202, 203, 200, 201, 202, 203 }, align);
                Assert.Equal(1, log.Count("Align complete"));
            }
        }

        [Theory]
        [InlineData(1.0)]
        [InlineData(0.85)]
        public void EnergyDropCheckSetsTheDateOrRaisesAL1100(double laser)
        {
            using (Machine machine = new Machine())
            {
                Equipment equipment = Prepare(machine, false, false, LaserEnergy * laser);
                DateTime date = equipment.equipmentInfo.EnergyDropCheckDate;
                // A check stopped right after its start must still bring PMC back to Wait with the
                // laser off; the second start then runs to the end.
                Assert.True(equipment.sequence.EnergyDropCheckStart());
                Assert.True(equipment.sequence.EnergyDropCheckStop());
                AssertBackToWait(equipment);

                Assert.True(equipment.sequence.EnergyDropCheckStart());
                // The run ends either with a new check date or with AL_1100, depending on the
                // laser level.
                Assert.True(WaitFor(() => equipment.equipmentInfo.EnergyDropCheckDate != date ||
                    Occurred(equipment, AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG), 60), "PMC at " + equipment.sequence.PmcStep);
                AssertBackToWait(equipment);
                // The check leaves the attenuator at 45°, where the model gives sin²(90°) = 1, the
                // full laser energy.
                Assert.Equal(45, equipment.attenuator.Degree, 1);
                Assert.Equal(laser < 0.9, Occurred(equipment, AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG));
                // A passed check moves EnergyDropCheckDate; a failed one leaves it unchanged and
                // raises AL_1100 instead.
                Assert.Equal(laser < 0.9, equipment.equipmentInfo.EnergyDropCheckDate == date);
            }
        }

        [Fact]
        public void AttenuatorCalibrationMeasuresEachAngleAndSavesTheTable()
        {
            using (Machine machine = new Machine())
            {
                // From 0 to 45 in steps of 30 the test expects the angles 0, 30 and 45: the end
                // angle is measured even though the step overshoots it.
                Equipment equipment = Prepare(machine, false, false, LaserEnergy, s =>
                {
                    s.AttenuatorCalStartAngle = 0;
                    s.AttenuatorCalEndAngle = 45;
                    s.AttenuatorCalAngleStep = 30;
                });
                DateTime date = equipment.equipmentInfo.AttenuatorCalDate;
                Assert.True(equipment.sequence.AttenuatorCalStart());
                Assert.True(equipment.sequence.AttenuatorCalStop());
                AssertBackToWait(equipment);
                // The stopped run saved nothing, so the 10 rows Prepare wrote are still there.
                Assert.Equal(10, equipment.attenuatorCalInfo.GetAttenuatorCalData().Length);

                Assert.True(equipment.sequence.AttenuatorCalStart());
                Assert.True(WaitFor(() => equipment.equipmentInfo.AttenuatorCalDate != date, 60), "PMC at " + equipment.sequence.PmcStep);
                AssertBackToWait(equipment);
                // A new AttenuatorCalInfo with Refresh reads what was saved, not the running
                // program's in-memory table.
                AttenuatorCalInfo saved = new AttenuatorCalInfo();
                saved.Refresh();
                AttenuatorCalData[] table = saved.GetAttenuatorCalData();
                Assert.Equal(new[] { 0f, 30f, 45f }, table.Select(row => row.AttenuatorAngle));
                // On the model, 0° gives 0, 30° gives sin²(60°) = 0.75 and so 0.0075, and 45°
                // gives 0.01. Rounding to four places absorbs small differences.
                Assert.Equal(new[] { 0, LaserEnergy * 0.75, LaserEnergy }, table.Select(row => Math.Round(row.Energy, 4)));
                // The file name that sorts last is taken as the newest CSV; its three lines are
                // one per measured angle.
                string csv = Directory.GetFiles("D:/Log/AttenuatorCal", "AttenuatorCalData_*.csv").OrderBy(path => path).Last();
                Assert.Equal(3, File.ReadAllLines(csv).Length);
            }
        }
    }
}
