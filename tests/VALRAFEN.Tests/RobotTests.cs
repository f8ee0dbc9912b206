using System;
using System.Threading;
using VALRAFEN.Alarm;
using VALRAFEN.Info.WaferInfo;
using VALRAFEN.Module;
using VALRAFEN.StandIns;
using Xunit;
using Numbers = VALRAFEN.Info.WaferInfo.WaferInfoManager.WaferNumbers;

using static VALRAFEN.Tests.Machine;

namespace VALRAFEN.Tests
{
    public class RobotTests
    {
        /// <summary>
        /// Takes seconds, with a default of 5.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, double seconds = 5) => Machine.WaitFor(condition, seconds);

        /// <summary> Equipment with the robot stand-in on COM5; port 1 holds wafers in slots 1-3, slot 1 with recipe R1. </summary>
        private static void WithRobot(Action<Equipment, RobotStandIn> test)
        {
            using (new RunFolder())
            using (Pty pty = new Pty("COM5"))
            using (RobotStandIn standIn = new RobotStandIn(pty.DevicePath))
            {
                standIn.Command(new[] { "foup", "1", "1-3" });
                Equipment equipment = new Equipment();
                try
                {
                    // Index 0 of RecipeNames is slot 1.
                    equipment.port1Foup.foupRecipe.RecipeNames[0] = "R1";
                    Assert.True(WaitFor(() => equipment.robot.IsRunEnable), "robot not connected");
                    test(equipment, standIn);
                }
                finally
                {
                    equipment.Dispose();
                }
            }
        }

        /// <summary> Runs one command: accepted, busy until it ends. </summary>
        private static void Run(Equipment equipment, Func<Robot, bool> command)
        {
            Assert.True(command(equipment.robot));
            // The robot has to be busy straight after an accepted command, so a command that ended
            // before this check would fail it.
            Assert.False(equipment.robot.IsRunEnable);
            Assert.True(WaitFor(() => equipment.robot.IsRunEnable), "command did not end");
        }

        private static WaferInfo Info(Equipment equipment, Numbers number)
        {
            return equipment.waferInfoManager.GetWaferInfo(number);
        }


        [Fact]
        public void MappingSetsSlotsAndRecipes()
        {
            WithRobot((equipment, standIn) =>
            {
                standIn.Command(new[] { "foup", "2", "2,4-5" });
                equipment.port2Foup.foupRecipe.RecipeNames[3] = "R4";
                Run(equipment, r => r.MappingSeq(2));

                Assert.False(equipment.robot.IsMappingError);
                // As the asserts pair them, port 2 slot n is wafer number 24 + n: 26 is slot 2
                // (wafer, no recipe), 27 is slot 3 (empty) and 28 is slot 4 (wafer with R4).
                Assert.Equal(WaferInfo.WaferStatus.Exist, Info(equipment, (Numbers)26).IsStatus);
                Assert.Equal(WaferInfo.WaferStatus.Empty, Info(equipment, (Numbers)27).IsStatus);
                Assert.Equal(WaferInfo.WaferStatus.Exist, Info(equipment, (Numbers)28).IsStatus);
                Assert.Equal("R4", Info(equipment, (Numbers)28).RecipeName);
                Assert.Null(Info(equipment, (Numbers)26).RecipeName);
                // Port 1 was not mapped in this test, so number 1 stays Empty.
                Assert.Equal(WaferInfo.WaferStatus.Empty, Info(equipment, (Numbers)1).IsStatus);
            });
        }

        [Fact]
        public void GetTakesTheWaferAndItsInfo()
        {
            WithRobot((equipment, standIn) =>
            {
                Run(equipment, r => r.MappingSeq(1));
                Run(equipment, r => r.Get(Robot.StageList.Port1, 1));

                Assert.True(equipment.robot.IsWaferExist);
                Assert.True(standIn.Hand);
                Assert.False(standIn.Slots[0, 0]);
                Assert.Equal(WaferInfo.WaferStatus.Empty, Info(equipment, (Numbers)0).IsStatus);
                Assert.Equal("R1", Info(equipment, Numbers.RobotHand).RecipeName);
            });
        }

        [Fact]
        public void PutIntoChamberAndBackCarriesTheProcessedFlag()
        {
            WithRobot((equipment, standIn) =>
            {
                Run(equipment, r => r.MappingSeq(1));
                Run(equipment, r => r.Get(Robot.StageList.Port1, 1));
                Run(equipment, r => r.Put(Robot.StageList.Chamber, 1));

                Assert.False(equipment.robot.IsWaferExist);
                Assert.True(standIn.Chamber);
                Assert.Equal(WaferInfo.WaferStatus.Exist, equipment.chamber.WaferInfo.IsStatus);
                Assert.Equal("R1", equipment.chamber.WaferInfo.RecipeName);

                WaferInfo processed = equipment.chamber.WaferInfo;
                // Marks the chamber wafer as processed and writes it back through SetWaferInfo, so
                // the flag travels with the wafer on the next Get.
                processed.IsProcessComplete = true;
                equipment.waferInfoManager.SetWaferInfo(Numbers.Chamber, processed);
                Run(equipment, r => r.Get(Robot.StageList.Chamber, 1));
                Assert.Equal(WaferInfo.WaferStatus.Empty, equipment.chamber.WaferInfo.IsStatus);
                // Put back into port 1 slot 1, the wafer info at number 0 still carries
                // IsProcessComplete.
                Run(equipment, r => r.Put(Robot.StageList.Port1, 1));

                Assert.True(standIn.Slots[0, 0]);
                Assert.Equal(WaferInfo.WaferStatus.Exist, Info(equipment, (Numbers)0).IsStatus);
                Assert.True(Info(equipment, (Numbers)0).IsProcessComplete);
            });
        }

        [Fact]
        public void GetReadyMovesTheArmOnly()
        {
            WithRobot((equipment, standIn) =>
            {
                Run(equipment, r => r.GetReady(Robot.StageList.Align, 1));

                Assert.Equal(3, standIn.ArmStation);
                Assert.False(equipment.robot.IsWaferExist);
                Assert.False(Occurred(equipment, AlarmCode.AL_0074_ROBOT_HAS_NOT_WAFER) || Occurred(equipment, AlarmCode.AL_0077_ROBOT_HAS_WAFER));
            });
        }

        [Fact]
        public void ControllerErrorsRaiseTheRobotAlarmsAndMoveNoInfo()
        {
            WithRobot((equipment, standIn) =>
            {
                Run(equipment, r => r.MappingSeq(1));
                Run(equipment, r => r.Get(Robot.StageList.Port1, 4));    // empty slot: ERR 206
                // The refused get still ends normally through Run; the alarm is raised and the
                // hand stays empty.
                Assert.True(Occurred(equipment, AlarmCode.AL_0074_ROBOT_HAS_NOT_WAFER));
                Assert.False(equipment.robot.IsWaferExist);

                Run(equipment, r => r.Get(Robot.StageList.Port1, 1));
                Run(equipment, r => r.Put(Robot.StageList.Port1, 2));    // full slot: ERR 207
                Assert.True(Occurred(equipment, AlarmCode.AL_0077_ROBOT_HAS_WAFER));
                // After the refused put, the wafer and its info, with R1, remain on the hand.
                Assert.True(equipment.robot.IsWaferExist);
                Assert.Equal("R1", Info(equipment, Numbers.RobotHand).RecipeName);
            });
        }

        [Fact]
        public void CommandsAreRefusedWhenNotConnectedOrBusy()
        {
            using (new RunFolder())
            {
                Equipment equipment = new Equipment();
                try
                {
                    Assert.True(WaitFor(() => Occurred(equipment, AlarmCode.AL_0052_ROBOT_DISCONNECTED)), "no disconnect alarm");
                    Assert.False(equipment.robot.MappingSeq(1));

                    using (Pty pty = new Pty("COM5"))
                    using (RobotStandIn standIn = new RobotStandIn(pty.DevicePath))
                    {
                        equipment.alarmManager.Clear();
                        Assert.True(WaitFor(() => equipment.robot.IsRunEnable), "robot not connected after reset");

                        // While the first mapping runs, Get and a second MappingSeq are refused,
                        // and the first mapping still ends without a mapping error.
                        Assert.True(equipment.robot.MappingSeq(1));
                        Assert.False(equipment.robot.Get(Robot.StageList.Port1, 1));
                        Assert.False(equipment.robot.MappingSeq(2));
                        Assert.True(WaitFor(() => equipment.robot.IsRunEnable));
                        Assert.False(equipment.robot.IsMappingError);
                    }
                }
                finally
                {
                    equipment.Dispose();
                }
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ADueCheckIsStartedByTheLoopAndRunsInItsRange(bool energyDropCheck)
        {
            using (new RunFolder())
            {
                Equipment equipment = new Equipment();
                try
                {
                    Parameter.SettingParameter setting = equipment.settingParameterManager.SettingParameter;
                    // Cycles are in hours, since the dates below are set with AddHours.
                    double cycle = energyDropCheck ? setting.EnergyDropCheckCycle : setting.AttenuatorCalCycle;
                    Func<bool> isTime = energyDropCheck ? equipment.IsEnergyDropCheckTime : equipment.IsAttenuatorCalTime;
                    void SetDate(DateTime date)
                    {
                        if (energyDropCheck) equipment.equipmentInfo.EnergyDropCheckDate = date;
                        else equipment.equipmentInfo.AttenuatorCalDate = date;
                    }

                    // The last check is set 0.1 h short of one cycle ago, so it is not yet due,
                    // and 200 ms later the sequence is still at Wait. With a 24 h cycle, the date
                    // would be 23.9 h ago.
                    SetDate(DateTime.Now.AddHours(-cycle + 0.1));
                    Assert.False(isTime());
                    Thread.Sleep(200);
                    Assert.Equal(Sequence.PmcSteps.Wait, equipment.sequence.PmcStep);

                    // The last check is set 0.1 h past the cycle, so it is due now, and the
                    // equipment loop must start only the check under test within 5 s.
                    SetDate(DateTime.Now.AddHours(-cycle - 0.1));
                    Assert.True(isTime());
                    Assert.True(WaitFor(() => equipment.IsEnergyDropCheckRun || equipment.IsAttenuatorCalRun), "check not started");
                    Assert.Equal(energyDropCheck, equipment.IsEnergyDropCheckRun);
                    Assert.Equal(!energyDropCheck, equipment.IsAttenuatorCalRun);
                }
                finally
                {
                    equipment.Dispose();
                }
            }
        }
    }
}
