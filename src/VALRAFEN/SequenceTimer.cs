using System.Diagnostics;

namespace VALRAFEN
{
    /// <summary> Sequence Step 시간 측정용 Timer </summary>
    public class SequenceTimer
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public double Seconds
        {
            // Reads elapsed time even after Stop; returns 0 until the first ReStart.
            get { return _stopwatch.Elapsed.TotalSeconds; }
        }

        public void ReStart()
        {
            _stopwatch.Restart();
        }

        public void Stop()
        {
            _stopwatch.Stop();
        }
    }
}
