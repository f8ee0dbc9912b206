// Stand-in devices for VALRAFEN: starts every stand-in. The serial ones open dev/COMn in the working directory
// (the far ends of the socat pty pairs made by stubs/start.sh). Each line on standard input is a control command
// "<stand-in name> <words...>" for the state a run sets (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace VALRAFEN.StandIns
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dev = args.Length > 0 ? args[0] : "dev";
            List<StandIn> standIns = new List<StandIn>();
            void Start(Func<StandIn> create)
            {
                try
                {
                    standIns.Add(create());
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("stand-in not started: " + ex.Message);
                }
            }

            Start(() => new CrevisStandIn());
            Start(() => new VisionStandIn());
            Start(() => new E5CCStandIn(Path.Combine(dev, "COM6")));
            Start(() => new FFUStandIn(Path.Combine(dev, "COM8")));
            Start(() => new ChillerStandIn(Path.Combine(dev, "COM10")));
            Start(() => new PiLaserStandIn(Path.Combine(dev, "COM12")));
            Start(() => new PowerMeterStandIn(Path.Combine(dev, "COM3")));
            Start(() => new PreAlignerStandIn(Path.Combine(dev, "COM4")));
            Start(() => new GR200StandIn(Path.Combine(dev, "COM7")));
            Start(() => new AttenuatorStandIn(Path.Combine(dev, "COM11")));
            Start(() => new RobotStandIn(Path.Combine(dev, "COM5")));
            // the power meter measures the beam after the attenuator
            foreach (PowerMeterStandIn powerMeter in standIns.OfType<PowerMeterStandIn>())
            {
                powerMeter.Attenuator = standIns.OfType<AttenuatorStandIn>().FirstOrDefault();
            }

            Console.WriteLine("stand-ins: " + string.Join(", ", standIns.Select(s => s.Name)));
            // the robot's aligner station is the pre-aligner's chuck
            foreach (RobotStandIn robot in standIns.OfType<RobotStandIn>())
            {
                robot.PreAligner = standIns.OfType<PreAlignerStandIn>().FirstOrDefault();
            }
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                StandIn standIn = words.Length > 0 ? standIns.FirstOrDefault(s => s.Name == words[0]) : null;
                if (standIn == null)
                {
                    Console.Error.WriteLine("unknown stand-in: " + line);
                    continue;
                }
                try
                {
                    standIn.Command(words.Skip(1).ToArray());
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(line + ": " + ex.Message);
                }
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
