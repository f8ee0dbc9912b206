/*
 * Exercises the data side of the program against files on disk: alarms, recipes, process scan
 * data, users, parameters, equipment dates, attenuator calibration and logs. Most tests either
 * start a whole Equipment through WithEquipment or just open a RunFolder, change something through
 * a manager, and then build a fresh manager or info object that must read the change back from its
 * file, which stands for a restart. The three tests on scan data, clones and attenuator
 * interpolation need no folder and work on objects built in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VALRAFEN.Info.AttenuatorCalInfo;
using VALRAFEN.Info.RecipeInfo;
using VALRAFEN.Parameter;
using VALRAFEN.UserInfo;
using Xunit;

namespace VALRAFEN.Tests
{
    using VALRAFEN.Alarm;   // inside the namespace, so that Alarm names the class, not the namespace

    public class DataTests
    {
        /// <summary> Runs the job on a new Equipment in a new run folder, then disposes it. </summary>
        private static void WithEquipment(Action<Equipment> job)
        {
            // The RunFolder scope ends only after the finally block has disposed the equipment, so
            // the equipment is shut down while the run folder is still in use, even when the job
            // throws.
            using (new RunFolder())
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
        }

        /// <summary> A 20 x 20 mm area centred on the wafer in a recipe with a 1 x 1 mm beam. </summary>
        private static Recipe TestRecipe()
        {
            // A 1 mm beam width across a 20 mm wide area starting at x = -10 gives the 21 scan
            // lines at x = -10 .. 10 counted below; StartY = 10 is the top edge, so the area spans
            // y = 10 down to -10.
            Recipe recipe = new Recipe { Name = "TEST", DistanceFromCenterToPrimaryFlat = 70, BeamWidth = 1, BeamHeight = 1 };
            recipe.AddProcessInfo(new ProcessInfo { StartX = -10, StartY = 10, Width = 20, Height = 20, Energy = 5 });
            // SetProcessData runs after AddProcessInfo has handed the recipe's beam size to the
            // process, and the tests rely on ProcessList being filled from that size.
            recipe.ProcessInfoList[0].SetProcessData();
            return recipe;
        }

        /// <summary>
        /// One calibration row: an attenuator angle with the energy measured at it.
        /// </summary>
        private static AttenuatorCalData Cal(float angle, double energy)
        {
            return new AttenuatorCalData { AttenuatorAngle = angle, Energy = energy };
        }

        [Fact]
        public void AlarmOccursOnceClearsAndSavedSettingSurvivesRestart()
        {
            WithEquipment(equipment =>
            {
                AlarmManager alarms = equipment.alarmManager;
                int occurred = 0;
                bool cleared = false;
                // Only this code is counted, so any other alarm raised while the equipment starts
                // does not change the count.
                alarms.Occurred += alarm => { if (alarm.Code == AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG) occurred++; };
                alarms.Cleared += () => cleared = true;

                // Raising the same code twice must fire Occurred once and leave a single entry, so
                // an alarm already listed is not raised again.
                alarms.Occur(AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG);
                alarms.Occur(AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG);
                Assert.Equal(1, occurred);
                Assert.Single(alarms.OccurredAlarms, a => a.Code == AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG);

                // With Use set to false and saved, Occur on this code must not list it; the
                // description saved with it is checked after the restart below.
                Alarm unused = alarms.GetAlarms()[AlarmCode.AL_0081_ENERGY_MEASUREMENT_FAIL];
                unused.Use = false;
                unused.Description = "Measurement failed, check the meter";
                alarms.Save(new List<Alarm> { unused });
                alarms.Occur(AlarmCode.AL_0081_ENERGY_MEASUREMENT_FAIL);
                Assert.DoesNotContain(alarms.OccurredAlarms, a => a.Code == AlarmCode.AL_0081_ENERGY_MEASUREMENT_FAIL);

                // Clear must fire Cleared and drop the earlier alarm from the list.
                alarms.Clear();
                Assert.True(cleared);
                Assert.DoesNotContain(alarms.OccurredAlarms, a => a.Code == AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG);

                // A second AlarmManager, not the equipment's, reads the saved settings back from
                // disk.
                Alarm restarted = new AlarmManager().GetAlarms()[AlarmCode.AL_0081_ENERGY_MEASUREMENT_FAIL];
                Assert.Equal("Measurement failed, check the meter", restarted.Description);
                Assert.False(restarted.Use);
            });
        }

        [Fact]
        public void AlarmsCsvKeepsEveryRowWithLfAndCrlfLineEnds()
        {
            using (new RunFolder())
            {
                Directory.CreateDirectory("C:/VALRAFEN/Config");
                // Rows are code, description, level, Use flag and a time stamp; the first and
                // third end in LF, the second in CRLF, and only three codes are listed.
                File.WriteAllText("C:/VALRAFEN/Config/Alarms.csv",
                    "AL_0050_CREVIS_DISCONNECTED,Crevis lost,Light,False,2024.01.01 00:00:00.000\n" +
                    "AL_0059_POWERMETER_DISCONNECTED,Meter lost,Light,True,2024.01.02 00:00:00.000\r\n" +
                    "AL_1100_ENERGY_DROP_CHECK_WRONG,Drop,Heavy,False,2024.01.03 00:00:00.000\n");

                new AlarmManager();   // reads the file above and rewrites it with every code
                // The second manager reads the rewritten file, so the checks cover both parsing
                // the mixed line ends and the rewrite.
                SortedList<AlarmCode, Alarm> alarms = new AlarmManager().GetAlarms();

                // One line per AlarmCode value in the rewritten file and one entry per value in
                // the table, however few rows the input held.
                Assert.Equal(Enum.GetValues<AlarmCode>().Length, File.ReadAllLines("C:/VALRAFEN/Config/Alarms.csv").Length);
                Assert.Equal(Enum.GetValues<AlarmCode>().Length, alarms.Count);
                Assert.Equal(("Crevis lost", AlarmLevel.Light, false), (alarms[AlarmCode.AL_0050_CREVIS_DISCONNECTED].Description,
                    alarms[AlarmCode.AL_0050_CREVIS_DISCONNECTED].Level, alarms[AlarmCode.AL_0050_CREVIS_DISCONNECTED].Use));
                Assert.Equal("Meter lost", alarms[AlarmCode.AL_0059_POWERMETER_DISCONNECTED].Description);
                Assert.Equal("Drop", alarms[AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG].Description);
                // A code missing from the input comes back with the description "None".
                Assert.Equal("None", alarms[AlarmCode.AL_0061_CHILLER_DISCONNECTED].Description);
            }
        }

        [Fact]
        public void RecipeSavedIsFoundAfterRestartAndDeleted()
        {
            WithEquipment(equipment =>
            {
                Recipe recipe = TestRecipe();
                // SaveOrCreate writes the recipe; the new RecipeManager below must find it from
                // disk alone.
                equipment.recipeManager.SaveOrCreate(recipe);

                RecipeManager restarted = new RecipeManager(equipment);
                Assert.True(restarted.ExistsRecipe("TEST"));
                Recipe loaded = restarted.GetRecipe("TEST");
                // 42 entries, as in ProcessDataScansTheAreaInBeamWideLines, so the loaded process
                // keeps its scan data.
                Assert.Equal(42, loaded.ProcessInfoList[0].ProcessList.Count);
                Assert.True(Recipe.IsEquals(recipe, loaded));
                // The test expects the fresh run folder to hold no other recipe, so the saved one
                // is the only entry.
                Assert.Single(restarted.GetRecipeList());

                // Delete must remove the recipe from this manager and from disk, which the third
                // manager checks.
                restarted.Delete("TEST");
                Assert.False(restarted.ExistsRecipe("TEST"));
                Assert.False(new RecipeManager(equipment).ExistsRecipe("TEST"));
            });
        }

        [Fact]
        public void ProcessDataScansTheAreaInBeamWideLines()
        {
            ProcessInfo process = TestRecipe().ProcessInfoList[0];

            Assert.Equal(1, process.BeamHeight);   // Recipe.AddProcessInfo gives the recipe's beam size
            Assert.True(process.IsProcessEnable);
            Assert.Equal(42, process.ProcessList.Count);   // 21 lines x = -10 .. 10, a jump and a mark each
            // Lines run in turns: the first goes down from y = 10 to -10, the next jumps one beam
            // width to x = -9 at y = -10 and goes back up, and so on; the 21st line, at indexes 40
            // and 41, goes down again and ends at (10, -10).
            Assert.Equal(new Coord(Module.ScanMode.JUMP, -10, 10), process.ProcessList[0]);
            Assert.Equal(new Coord(Module.ScanMode.MARK, -10, -10), process.ProcessList[1]);
            Assert.Equal(new Coord(Module.ScanMode.JUMP, -9, -10), process.ProcessList[2]);
            Assert.Equal(new Coord(Module.ScanMode.MARK, 10, -10), process.ProcessList[41]);
            // 21 x (20 + 0.2 + 1) = 21 x 21.2 = 445.2, compared to six decimal places.
            Assert.Equal(21 * (20 + 0.2 + 1), process.ProcessLength, 6);   // per line: length, mirror, one beam height
        }

        [Fact]
        public void RecipeAndProcessInfoClonesAreIndependentCopies()
        {
            Recipe recipe = TestRecipe();
            ProcessInfo process = recipe.ProcessInfoList[0];

            // Clone must copy every field IsEquals compares, and the derived ProcessLength and
            // AccTime too; the two changes below show that IsEquals looks at BeamHeight and
            // EdgeRound.
            ProcessInfo clone = process.Clone();
            Assert.True(ProcessInfo.IsEquals(process, clone));
            Assert.Equal((process.ProcessLength, process.AccTime), (clone.ProcessLength, clone.AccTime));
            clone.BeamHeight = 0.5F;
            Assert.False(ProcessInfo.IsEquals(process, clone));
            clone = process.Clone();
            clone.EdgeRound = 1;
            Assert.False(ProcessInfo.IsEquals(process, clone));

            // Recipe.Clone must also copy each ProcessInfo and its ProcessList: changing Energy
            // and reversing the copy's list leave the original with energy 5 and its first point
            // at x = -10, where a shared list would now start at x = 10.
            Recipe copy = recipe.Clone();
            Assert.True(Recipe.IsEquals(recipe, copy));
            copy.ProcessInfoList[0].Energy = 9;
            copy.ProcessInfoList[0].ProcessList.Reverse();
            Assert.Equal(5, process.Energy);
            Assert.Equal(-10, process.ProcessList[0].X);
        }

        [Fact]
        public void UserPasswordChangedAndUserAddedSurviveRestart()
        {
            WithEquipment(equipment =>
            {
                UserManager users = equipment.userManager;
                // A new run folder gives the default users: Admin at Master level with its default
                // password, and Operator at Operator level.
                Assert.Equal(("1234", UserLevel.Master), (users.GetUser("Admin").Password, users.GetUser("Admin").Level));
                Assert.Equal(UserLevel.Operator, users.GetUser("Operator").Level);

                User admin = users.GetUser("Admin");
                admin.Password = "abcd";
                users.SaveOrCreate(admin);
                // Changing a user and adding another both go through SaveOrCreate.
                users.SaveOrCreate(new User { Name = "Kim", Password = "5678", Level = UserLevel.Engineer });

                UserManager restarted = new UserManager(equipment);
                Assert.Equal("abcd", restarted.GetUser("Admin").Password);
                Assert.Equal(UserLevel.Engineer, restarted.GetUser("Kim").Level);
                // Three users: the two defaults and the added one, so starting a manager on an
                // existing file does not add the defaults again.
                Assert.Equal(3, restarted.GetUserList().Length);

                // Delete must remove the user from disk as well, since a fresh manager must return
                // null for it.
                restarted.Delete("Kim");
                Assert.False(restarted.ExistsUser("Kim"));
                Assert.Null(new UserManager(equipment).GetUser("Kim"));
            });
        }

        [Fact]
        public void ParametersAreCreatedWithDefaultsAndSavedOnesReadBack()
        {
            WithEquipment(equipment =>
            {
                // Starting the equipment must create each of the four parameter files.
                foreach (string name in new[] { "Mode", "Setting", "User", "Interlock" })
                {
                    Assert.True(File.Exists("C:/VALRAFEN/Config/Parameter/" + name + "Parameter.xml"), name);
                }
                // Defaults: Crevis on the loopback address and a 1 mm beam width.
                Assert.Equal("127.0.0.1", equipment.systemParameter.CrevisIPAddress);
                Assert.Equal(1, equipment.settingParameterManager.SettingParameter.BeamWidth);

                ModeParameter mode = equipment.modeParameterManager.ModeParameter;
                mode.AlignUse = true;
                equipment.modeParameterManager.Save(mode);
                SettingParameter setting = equipment.settingParameterManager.SettingParameter;
                setting.VisionTimeOut = 3;
                equipment.settingParameterManager.Save(setting);

                // Fresh managers stand for a restart; each is refreshed before it is read and must
                // see the values saved above.
                ModeParameterManager modeRestarted = new ModeParameterManager();
                modeRestarted.Refresh();
                SettingParameterManager settingRestarted = new SettingParameterManager();
                settingRestarted.Refresh();
                Assert.True(modeRestarted.ModeParameter.AlignUse);
                Assert.Equal(3, settingRestarted.SettingParameter.VisionTimeOut);
            });
        }

        [Fact]
        public void EquipmentInfoDatesAreKeptInItsFile()
        {
            WithEquipment(equipment =>
            {
                // Both setters set a date and save it; a fresh EquipmentInfo, once refreshed, must
                // hold exactly the same values.
                equipment.equipmentInfo.SetEnergyDropCheckDate();
                equipment.equipmentInfo.SetAttenuatorCalDate();

                Info.EquipmentInfo.EquipmentInfo restarted = new Info.EquipmentInfo.EquipmentInfo();
                restarted.Refresh();
                Assert.Equal(equipment.equipmentInfo.EnergyDropCheckDate, restarted.EnergyDropCheckDate);
                Assert.Equal(equipment.equipmentInfo.AttenuatorCalDate, restarted.AttenuatorCalDate);
            });
        }

        [Fact]
        public void AttenuatorCalDataIsSavedAsXmlAndCsvAndLoaded()
        {
            WithEquipment(equipment =>
            {
                // Setting the table must write both the file Refresh reads back and a CSV with one
                // "angle, energy" line per row.
                equipment.attenuatorCalInfo.SetAttenuatorCalData(new[] { Cal(0, 0), Cal(45, 10) });

                // Exactly one matching CSV is expected in the fresh run folder.
                string csv = Assert.Single(Directory.GetFiles("D:/Log/AttenuatorCal", "AttenuatorCalData_*.csv"));
                Assert.Equal(new[] { "0, 0", "45, 10" }, File.ReadAllLines(csv));

                AttenuatorCalInfo restarted = new AttenuatorCalInfo();
                restarted.Refresh();
                AttenuatorCalData[] table = restarted.GetAttenuatorCalData();
                Assert.Equal(2, table.Length);
                Assert.True(table[1].IsEqual(Cal(45, 10)));
                // Max and min are the largest and smallest energies in the table, 10 and 0.
                Assert.Equal((10.0, 0.0), (restarted.GetMaxEnergy(), restarted.GetMinEnergy()));
                // 10 energy over 45 degrees is 0.2222..., and the exact comparison expects it
                // rounded to four places.
                Assert.Equal(0.2222, restarted.GetEnergyPer1Degree());
            });
        }

        [Fact]
        public void AttenuatorAngleIsInterpolatedAndClampedToTheTable()
        {
            AttenuatorCalInfo cal = new AttenuatorCalInfo();
            // Rows go straight into the table field, with no file, so the lookup works on these
            // three points alone.
            cal._attenuatorCalDatas.AddRange(new[] { Cal(10, 1), Cal(20, 2), Cal(40, 12) });

            Assert.Equal(10f, cal.GetAttenuatorAngleForEnergy(0.5));   // below the table: first angle
            Assert.Equal(14f, cal.GetAttenuatorAngleForEnergy(1.35));  // rounded up to the next tenth of the segment
            // Energy 5 lies 0.3 of the way from 2 to 12, so 20 + 0.3 x 20 = 26, already on a 2
            // degree tenth of that segment; for 1.35 above, 10 + 0.35 x 10 = 13.5 goes up to 14.
            Assert.Equal(26f, cal.GetAttenuatorAngleForEnergy(5));
            Assert.Equal(40f, cal.GetAttenuatorAngleForEnergy(12));
            Assert.Equal(40f, cal.GetAttenuatorAngleForEnergy(12.5));  // above the table: last angle
            Assert.Equal(0f, new AttenuatorCalInfo().GetAttenuatorAngleForEnergy(1));   // no table yet: default angle
        }

        [Fact]
        public void LogIsWrittenToItsOwnFolderBelowTheRunFolder()
        {
            using (RunFolder run = new RunFolder())
            {
                // The logger named DataTestsLog writes below D:/Log in a folder of its own.
                new LogCreater("DataTestsLog", "D:/Log/DataTestsLog/").WriteLog("written here");

                DateTime now = DateTime.Now;
                // The expected file sits in a yyyy/MM month folder, one file per day named with
                // the day of month, and the written line must end with a comma and the text.
                string file = Path.Combine(run.Path, "D:/Log/DataTestsLog", now.ToString("yyyy/MM"), "DataTestsLog_" + now.ToString("dd") + ".log");
                Assert.EndsWith(", written here", File.ReadAllText(file).TrimEnd());
            }
        }
    }
}
