// Stand-in devices for VALRAFEN: the FFU controller on COM8, taking the pressure set value frame its driver
// (src/VALRAFEN/Module/FFU.cs) sends: STX 0x89 0x9F MCU 0x9F start-LCU end-LCU (LSV HSV) x3 CS ETX, CS = low
// byte of the sum from 0x89 to the last HSV. A whole frame with a right sum sets the value (0.01 mmAq) and is
// acknowledged with the byte 0xB9; any other frame gets no answer.
using System.Linq;

namespace VALRAFEN.StandIns
{
    public class FFUStandIn : SerialDevice
    {
        private const char Ack = '\xB9';

        /// <summary> Pressure set value, mmAq. </summary>
        public double SetValue { get; private set; }

        public override string Name => "ffu";

        public FFUStandIn(string path) : base(path)
        {
            Terminator = null;
        }

        protected override void Request(string request)
        {
            byte[] frame = request.Select(c => (byte)c).ToArray();
            if (frame.Length != 15 || frame[0] != 0x02 || frame[1] != 0x89 || frame[2] != 0x9F || frame[14] != 0x03
                || (byte)frame.Skip(1).Take(12).Sum(b => b) != frame[13])
            {
                return;
            }
            SetValue = (frame[8] << 8 | frame[7]) / 100.0;
            Send(Ack.ToString());
        }
    }
}
