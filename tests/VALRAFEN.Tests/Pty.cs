/*
 * Raw mode with echo off lets the pair pass bytes through unchanged and without sending them back
 * to the writer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace VALRAFEN.Tests
{
    /// <summary> A socat pty pair in the working directory: the driver opens COMn, the stand-in dev/COMn. </summary>
    public sealed class Pty : IDisposable
    {
        private readonly Process _socat;

        public string DevicePath { get; }

        public Pty(string portName)
        {
            Directory.CreateDirectory("dev");
            DevicePath = Path.Combine("dev", portName);
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={portName} pty,raw,echo=0,link={DevicePath}")
            { UseShellExecute = false });
            // Polls up to 100 times at 20 ms, about 2 s, for both links to appear, and returns
            // either way.
            for (int i = 0; i < 100 && !(File.Exists(portName) && File.Exists(DevicePath)); i++)
            {
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when socat has already exited, and that
            // exception is ignored.
            try { _socat.Kill(); _socat.WaitForExit(2000); } catch (InvalidOperationException) { }
        }
    }
}
