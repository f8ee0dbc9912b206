/*
 * Runs the program's sequence end to end on a full Machine. The runs cover auto runs from port 1
 * and port 2, a manual chamber process, repeated runs with IsAutoRun, stopping with IsRunStop or
 * ProcessStop, and an energy drop check that falls due mid-run. WithMachine gives each test a
 * Machine with recipe RUN saved. RunUntil polls a condition with an optional watch that samples
 * short-lived states on every look, and fails with the TMC step, PMC step and alarm codes. Results
 * are checked on wafer info, the robot's slot, hand and chamber flags, event counts and log lines;
 * AssertNoTransferAlarm rejects robot wafer-presence alarms and any AL_05 code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using VALRAFEN.Alarm;
using VALRAFEN.Info.FoupInfo;
using VALRAFEN.Info.RecipeInfo;
using VALRAFEN.Info.WaferInfo;
using Xunit;
using Numbers = VALRAFEN.Info.WaferInfo.WaferInfoManager.WaferNumbers;
using PmcSteps = VALRAFEN.Sequence.PmcSteps;
using TmcSteps = VALRAFEN.Sequence.TmcSteps;

namespace VALRAFEN.Tests
{
    /// <summary> The sequence's jobs started by their public calls on the program's Equipment, against every stand-in. </summary>
    public class SequenceRunTests
    {
        private const string RecipeName = "RUN";

        private static WaferInfo Info(Equipment equipment, Numbers number)
        {
            return equipment.waferInfoManager.GetWaferInfo(number);
        }

        private static bool Idle(Equipment equipment)
        {
            return equipment.sequence.TmcStep == TmcSteps.Wait && equipment.sequence.PmcStep == PmcSteps.Wait;
        }

        /// <summary> Runs until the condition holds (at most the seconds given), calling watch on each look. </summary>
        private static void RunUntil(Equipment equipment, Func<bool> condition, double seconds, Action watch = null)
        {
            // watch runs before the condition on every poll, so it sees each state the poll sees;
            // states between two polls are not seen.
            Assert.True(Machine.WaitFor(() => { watch?.Invoke(); return condition(); }, seconds), "run did not end: TMC " + equipment.sequence.TmcStep +
                ", PMC " + equipment.sequence.PmcStep + ", alarms " + string.Join(",", equipment.alarmManager.OccurredAlarms.ConvertAll(a => a.Code)));
        }

        /// <summary> The whole machine (Machine) with the recipe RUN saved. </summary>
        private static void WithMachine(Action<Machine, Equipment> test)
        {
            using (Machine machine = new Machine())
            {
                machine.SaveRecipe(RecipeName);
                test(machine, machine.Equipment);
            }
        }

        private static void AssertNoTransferAlarm(Equipment equipment)
        {
            // The AL_05 group is matched by enum name, so every alarm whose name starts that way
            // counts.
            Assert.DoesNotContain(equipment.alarmManager.OccurredAlarms, a => a.Code == AlarmCode.AL_0074_ROBOT_HAS_NOT_WAFER ||
                a.Code == AlarmCode.AL_0077_ROBOT_HAS_WAFER || a.Code.ToString().StartsWith("AL_05"));
        }

        [Fact]
        public void AutoRunProcessesEachSelectedWaferAndReturnsItToItsSlot()
        {
            WithMachine((machine, equipment) =>
            {
                // RUN: a 20 mm band across the wafer; its ends on the wafer's edge (x = ±74.3303) fall between the stage
                // encoder's whole counts (1 um): the start and end positions are reached within the in-position range
                Recipe band = new Recipe { Name = RecipeName, DistanceFromCenterToPrimaryFlat = 70, BeamWidth = 1, BeamHeight = 1 };
                // The pass covers X from -80 to 80 at Energy 5, with a 1 × 1 beam.
                band.AddProcessInfo(new ProcessInfo { StartX = -80, StartY = 30, Width = 160, Height = 20, Energy = 5 });
                equipment.recipeManager.SaveOrCreate(band);
                // Slots 1–3 are loaded with the recipes RUN, none and RUN. Only the first and
                // third are processed, hence two ProcessInfoExcuted events and slot 2 left
                // incomplete.
                Foup foup = machine.LoadFoup(1, "1-3", RecipeName, null, RecipeName);
                int processes = 0, processErrors = 0;
                // The handlers may run off the test thread, so the counters use Interlocked.
                equipment.sequence.ProcessInfoExcuted += (info, index) => Interlocked.Increment(ref processes);
                bool aligned180 = false, markedOnTheFly = false;
                // Counts process log lines that hold the error text; any such line fails the test
                // after the run.
                EquipmentLogManager.AddProcessLogEvent timedOut = line => { if (line.Contains("가공 Error")) Interlocked.Increment(ref processErrors); };
                EquipmentLogManager.Instance.ProcessLogAdded += timedOut;
                try
                {
                    Assert.True(equipment.sequence.ProcessStart());
                    // The watch records whether the prealigner ever sat at T = 180 and whether the
                    // scanner was busy while PMC was in ProcessRunning. Both are sampled only at
                    // poll times.
                    RunUntil(equipment, () => foup.status == FoupStatus.Complete && Idle(equipment), 90, () =>
                    {
                        aligned180 |= equipment.preAligner.PositionT == 180;
                        markedOnTheFly |= equipment.sequence.PmcStep == PmcSteps.ProcessRunning && equipment.scanner.IsBusy;
                    });
                }
                finally
                {
                    // Removed in finally so a failed run does not leave the handler on the shared
                    // log Instance.
                    EquipmentLogManager.Instance.ProcessLogAdded -= timedOut;
                }

                Assert.True(aligned180 && markedOnTheFly);
                Assert.Equal(0, processErrors);
                // The event count can trail the foup's completion, so it gets 5 more seconds,
                // together with the prealigner returning to T = 0.
                Assert.True(Machine.WaitFor(() => processes == 2 && equipment.preAligner.PositionT == 0, 5));
                // WaferNumbers 0–2 are port 1's slots 1–3.
                Assert.True(Info(equipment, (Numbers)0).IsProcessComplete);
                Assert.False(Info(equipment, (Numbers)1).IsProcessComplete);
                Assert.True(Info(equipment, (Numbers)2).IsProcessComplete);
                Assert.Equal(RecipeName, Info(equipment, (Numbers)2).RecipeName);
                // Slots is indexed [port − 1, slot − 1]: every wafer is back in port 1, and the
                // hand, chamber and prealigner hold none.
                Assert.True(machine.Robot.Slots[0, 0] && machine.Robot.Slots[0, 1] && machine.Robot.Slots[0, 2]);
                Assert.False(machine.Robot.Hand || machine.Robot.Chamber || machine.PreAligner.Wafer);
                AssertNoTransferAlarm(equipment);
            });
        }

        [Fact]
        public void ManualProcessRunsTheChamberWaferAroundTheTaughtCenter()
        {
            WithMachine((machine, equipment) =>
            {
                machine.LoadFoup(1, "1", RecipeName);
                // Maps port 1, takes slot 1 and puts it in the chamber by direct robot calls.
                // After each call it waits for IsRunEnable, so the next command is not sent while
                // the robot is busy.
                foreach (Func<Module.Robot, bool> command in new Func<Module.Robot, bool>[] {
                    r => r.MappingSeq(1), r => r.Get(Module.Robot.StageList.Port1, 1), r => r.Put(Module.Robot.StageList.Chamber, 1) })
                {
                    Assert.True(command(equipment.robot));
                    Assert.True(Machine.WaitFor(() => equipment.robot.IsRunEnable, 10));
                }
                // Console output is captured to find the completion message, and restored in
                // finally so a failure does not leave later output going into this writer.
                TextWriter console = Console.Out;
                StringWriter messages = new StringWriter();
                Console.SetOut(messages);
                try
                {
                    Assert.True(equipment.sequence.ManualProcessStart());
                    RunUntil(equipment, () => Idle(equipment), 60);
                }
                finally
                {
                    Console.SetOut(console);
                }

                Assert.Contains("Manual 가공이 완료 되었습니다.", messages.ToString());
                Assert.True(Info(equipment, Numbers.Chamber).IsProcessComplete);
                double centerX = equipment.powerPmac.GetAxisTeachData(Module.PmacAxis.X_Axis, Module.EnTeachData.CenterPosX)[0];
                // The stage's X must end within ±20 of the taught X center.
                Assert.InRange(equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.X_Axis), centerX - 20, centerX + 20);
            });
        }

        [Fact]
        public void Port2RunUsesItsSlotsAndAWaferWithoutItsRecipeGoesBackUnprocessed()
        {
            WithMachine((machine, equipment) =>
            {
                // Port 2, slots 1–2: slot 1 names recipe MISSING, which was never saved, and slot
                // 2 names RUN; only slot 2 is processed.
                Foup foup = machine.LoadFoup(2, "1-2", "MISSING", RecipeName);
                int processes = 0;
                equipment.sequence.ProcessInfoExcuted += (info, index) => Interlocked.Increment(ref processes);

                Assert.True(equipment.sequence.ProcessStart());
                RunUntil(equipment, () => foup.status == FoupStatus.Complete && Idle(equipment), 90);

                Assert.True(Machine.WaitFor(() => processes == 1, 5));
                // WaferNumbers 25 and 26 are port 2's slots 1 and 2; the unprocessed wafer is
                // still marked Exist.
                Assert.Equal(WaferInfo.WaferStatus.Exist, Info(equipment, (Numbers)25).IsStatus);
                Assert.False(Info(equipment, (Numbers)25).IsProcessComplete);
                Assert.True(Info(equipment, (Numbers)26).IsProcessComplete);
                Assert.True(machine.Robot.Slots[1, 0] && machine.Robot.Slots[1, 1]);
                // Port 1 was never loaded, so its foup stays Empty through a port 2 run.
                Assert.Equal(FoupStatus.Empty, equipment.port1Foup.status);
                AssertNoTransferAlarm(equipment);
            });
        }

        [Fact]
        public void AutoRunRepeatsTheFoupUntilIsAutoRunIsCleared()
        {
            WithMachine((machine, equipment) =>
            {
                Foup foup = machine.LoadFoup(1, "1", RecipeName);
                int runs = 0;
                // RecipeExcuted counts runs of the recipe; with IsAutoRun set, the single-wafer
                // foup is run again.
                equipment.sequence.RecipeExcuted += recipe => Interlocked.Increment(ref runs);
                equipment.IsAutoRun = true;

                Assert.True(equipment.sequence.ProcessStart());
                RunUntil(equipment, () => runs == 2, 60);
                // Clearing IsAutoRun after the second run must end the repetition, so the count
                // stays at exactly 2.
                equipment.IsAutoRun = false;
                RunUntil(equipment, () => foup.status == FoupStatus.Complete && Idle(equipment), 60);

                Assert.Equal(2, runs);
                Assert.True(Info(equipment, (Numbers)0).IsProcessComplete);
                Assert.True(machine.Robot.Slots[0, 0]);
            });
        }

        [Fact]
        public void IsRunStopEndsTheRunAfterTheCurrentWaferAlsoInAutoRun()
        {
            WithMachine((machine, equipment) =>
            {
                Foup foup = machine.LoadFoup(1, "1-2", RecipeName, RecipeName);
                equipment.IsAutoRun = true;

                Assert.True(equipment.sequence.ProcessStart());
                // IsRunStop is set while the first wafer is in MeltingWait. The second wafer is
                // then never processed, yet both wafers end back in their slots.
                RunUntil(equipment, () => equipment.sequence.TmcStep == TmcSteps.MeltingWait, 30);
                equipment.IsRunStop = true;
                RunUntil(equipment, () => foup.status == FoupStatus.Complete && Idle(equipment), 60);

                Assert.True(Info(equipment, (Numbers)0).IsProcessComplete);
                Assert.False(Info(equipment, (Numbers)1).IsProcessComplete);
                Assert.True(machine.Robot.Slots[0, 0] && machine.Robot.Slots[0, 1]);
                Assert.False(machine.Robot.Hand || machine.Robot.Chamber);
            });
        }

        [Fact]
        public void ProcessStopMidProcessTurnsTheLaserOffStopsTheStageAndIdlesBothMachinesAlsoInAutoRun()
        {
            WithMachine((machine, equipment) =>
            {
                machine.LoadFoup(1, "1", RecipeName);
                equipment.IsAutoRun = true;

                Assert.True(equipment.sequence.ProcessStart());
                Stopwatch watch = Stopwatch.StartNew();
                // Polls every 2 ms, for at most 30 s, so that ProcessStop lands while the pass is
                // running.
                while (equipment.sequence.PmcStep != PmcSteps.ProcessRunning)
                {
                    Assert.True(watch.Elapsed.TotalSeconds < 30, "process not running");
                    Thread.Sleep(2);
                }
                Assert.True(equipment.sequence.ProcessStop());
                RunUntil(equipment, () => Idle(equipment), 10);

                // After a one-second wait, a stage that kept moving would have reached the pass's
                // end; being more than 0.1 away from it shows the stop took effect.
                Thread.Sleep(1000);
                double x = equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.X_Axis);
                ProcessInfo pass = equipment.recipeManager.GetRecipe(RecipeName).ProcessInfoList[0];
                // SetProcessData is called before ProcessEndX is read, and ProcessEndX is added to
                // the taught X center.
                pass.SetProcessData();
                double end = equipment.powerPmac.GetAxisTeachData(Module.PmacAxis.X_Axis, Module.EnTeachData.CenterPosX)[0] + pass.ProcessEndX;
                Assert.True(Math.Abs(x - end) > 0.1, "the stage went on to the end of the pass");
                Assert.False(equipment.scanner.IsLaserOn || equipment.scanner.IsBusy);
                Assert.True(Idle(equipment));
            });
        }

        [Fact]
        public void ADueEnergyDropCheckRunsBeforeTheNextWaferEntersTheChamber()
        {
            WithMachine((machine, equipment) =>
            {
                machine.PowerMeter.Command(new[] { "energy", "0.1" });   // 10 per unit area with the 1 x 1 mm beam: the target
                Foup foup = machine.LoadFoup(1, "1-2", RecipeName, RecipeName);
                // A check date two days old, set as due during the first wafer.
                DateTime due = DateTime.Now.AddDays(-2);
                int puts = 0;
                bool checkRun = false;
                DateTime checkDateAtSecondPut = due;
                TmcSteps last = TmcSteps.Wait;

                Assert.True(equipment.sequence.ProcessStart());
                RunUntil(equipment, () => foup.status == FoupStatus.Complete && Idle(equipment), 90, () =>
                {
                    TmcSteps step = equipment.sequence.TmcStep;
                    // Entries into CheckPutChamber are counted on step changes; at the second one,
                    // the check date is recorded.
                    if (step == TmcSteps.CheckPutChamber && last != step && ++puts == 2)
                    {
                        checkDateAtSecondPut = equipment.equipmentInfo.EnergyDropCheckDate;
                    }
                    if (step == TmcSteps.MeltingWait && puts == 1 && last != step)
                    {
                        equipment.equipmentInfo.EnergyDropCheckDate = due;   // due while the first wafer is processed
                    }
                    // IsEnergyDropCheckRun is sampled to show the check ran at all.
                    checkRun |= equipment.IsEnergyDropCheckRun;
                    last = step;
                });

                Assert.True(checkRun);
                // A date more than a day after due means the check finished and wrote a new date
                // before the second wafer went in.
                Assert.True(checkDateAtSecondPut > due.AddDays(1), "the check had not ended when the next wafer went in");
                Assert.True(Info(equipment, (Numbers)1).IsProcessComplete);
                // With the power meter at the target energy, the check must pass without AL_1100.
                Assert.DoesNotContain(equipment.alarmManager.OccurredAlarms, a => a.Code == AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG);
            });
        }
    }
}
