using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using VALRAFEN.StandIns;

namespace VALRAFEN.Tests
{
    /// <summary> The whole machine for end-to-end tests: a run folder, every stand-in, and the program's Equipment. </summary>
    public sealed class Machine : IDisposable
    {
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
            Robot = Serial("COM5", p => new RobotStandIn(p));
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

        public static bool WaitFor(Func<bool> condition, double seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Thread.Sleep(50);
            }
            return true;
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
