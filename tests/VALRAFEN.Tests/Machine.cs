using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using VALRAFEN.Alarm;
using VALRAFEN.Info.FoupInfo;
using VALRAFEN.Info.RecipeInfo;
using VALRAFEN.StandIns;

namespace VALRAFEN.Tests
{
    /// <summary> The whole machine for end-to-end tests: a run folder, every stand-in, and the program's Equipment. </summary>
    public sealed class Machine : IDisposable
    {
        /// <summary>
        /// Created by the field initialiser, so it exists before the constructor opens any pty, and
        /// it is disposed last.
        /// </summary>
        private readonly RunFolder _runFolder = new RunFolder();
        private readonly List<IDisposable> _parts = new List<IDisposable>();

        public Equipment Equipment { get; }
        public RobotStandIn Robot { get; }
        public PreAlignerStandIn PreAligner { get; }
        public PowerMeterStandIn PowerMeter { get; }
        public CrevisStandIn Crevis { get; }
        public VisionStandIn Vision { get; }

        public Machine()
        {
            T Serial<T>(string port, Func<string, T> create) where T : IDisposable
            {
                Pty pty = new Pty(port);
                _parts.Add(pty);
                T standIn = create(pty.DevicePath);
                _parts.Add(standIn);
                return standIn;
            }
            PowerMeter = Serial("COM3", p => new PowerMeterStandIn(p));
            PreAligner = Serial("COM4", p => new PreAlignerStandIn(p));
            Robot = Serial("COM5", p => new RobotStandIn(p) { PreAligner = PreAligner });
            Serial("COM6", p => new E5CCStandIn(p));
            Serial("COM7", p => new GR200StandIn(p));
            Serial("COM8", p => new FFUStandIn(p));
            Serial("COM10", p => new ChillerStandIn(p));
            PowerMeter.Attenuator = Serial("COM11", p => new AttenuatorStandIn(p));
            Serial("COM12", p => new PiLaserStandIn(p));
            Crevis = new CrevisStandIn();
            _parts.Add(Crevis);
            Vision = new VisionStandIn();
            _parts.Add(Vision);
            Equipment = new Equipment();
        }

        /// <summary> Saves a recipe of one 20 x 20 mm process around the wafer's centre through recipeManager. </summary>
        public Recipe SaveRecipe(string name, double energy = 5)
        {
            // Name is the recipe name to pass to LoadFoup for the slots that should run it; energy
            // defaults to 5 for the single process.
            Recipe recipe = new Recipe { Name = name, DistanceFromCenterToPrimaryFlat = 70, BeamWidth = 1, BeamHeight = 1 };
            recipe.AddProcessInfo(new ProcessInfo { StartX = -10, StartY = 10, Width = 20, Height = 20, Energy = energy });
            Equipment.recipeManager.SaveOrCreate(recipe);
            return recipe;
        }

        /// <summary>
        /// A FOUP on a load port: wafers in the slots given (robot stand-in, e.g. "1-3"), the recipe names of slots 1, 2, …
        /// (null: not processed), the cassette detected and the FOUP Ready; waits until the robot, the pre-aligner and the
        /// cassette detector answer. Then sequence.ProcessStart() runs it.
        /// </summary>
        public Foup LoadFoup(int port, string slots, params string[] recipeNames)
        {
            Foup foup = port == 1 ? Equipment.port1Foup : Equipment.port2Foup;
            Robot.Command(new[] { "foup", port.ToString(), slots });
            Crevis.Command(new[] { "input", "CST_DETECTOR_" + port, "on" });
            // recipeNames[0] goes to slot 1, recipeNames[1] to slot 2 and so on. Entries past the
            // names given keep their old values, and more names than RecipeNames holds makes
            // CopyTo throw.
            recipeNames.CopyTo(foup.foupRecipe.RecipeNames, 0);
            foup.status = FoupStatus.Ready;
            Module.Crevis.DigitalInput detector = port == 1 ? Module.Crevis.DigitalInput.CST_DETECTOR_1 : Module.Crevis.DigitalInput.CST_DETECTOR_2;
            // Waits up to 30 s. On timeout the exception lists which of the three conditions was
            // still false and the codes of any alarms raised.
            if (!WaitFor(() => Equipment.robot.IsRunEnable && Equipment.preAligner.IsRunEnable && Equipment.crevis.DigitalInputs[detector], 30))
            {
                throw new TimeoutException(string.Format("not ready: robot {0}, pre-aligner {1}, cassette {2}, alarms {3}", Equipment.robot.IsRunEnable,
                    Equipment.preAligner.IsRunEnable, Equipment.crevis.DigitalInputs[detector], string.Join(",", Equipment.alarmManager.OccurredAlarms.ConvertAll(a => a.Code))));
            }
            return foup;
        }

        /// <summary>
        /// Checks the condition first, so a condition that is already true returns at once.
        /// Otherwise it sleeps 10 ms between checks and returns false after a failed check once
        /// more than the given seconds have passed.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, double seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Thread.Sleep(10);
            }
            return true;
        }

        public static bool Occurred(Equipment equipment, AlarmCode code)
        {
            // Searches a ToArray copy of the occurred alarms rather than the live list.
            return equipment.alarmManager.OccurredAlarms.ToArray().Any(x => x.Code == code);
        }

        public void Dispose()
        {
            Equipment.Dispose();
            Thread.Sleep(500);
            _parts.Reverse();
            foreach (IDisposable part in _parts) part.Dispose();
            _runFolder.Dispose();
        }
    }
}
