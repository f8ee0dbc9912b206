// Stand-in devices for VALRAFEN: the GR200 pressure/flow monitor on COM7, written from
// src/VALRAFEN/Module/GR200.cs. A request is STX "<station>DRS,<words>,<first register>" CR LF; the answer is
// STX "<station>DRS,OK" and the registers as 4-digit hex words, CR LF. Registers 16.. hold the 12 channels as
// IEEE floats, high word first. Control: "gr200 <channel 1..12> <value>" sets a channel's value.
using System;
using System.Globalization;
using System.Text;

namespace VALRAFEN.StandIns
{
    public class GR200StandIn : SerialDevice
    {
        private const int FirstRegister = 16;

        // 1 main CDA pressure, 2 main vacuum, 3 N2 pressure, 4 main CDA flow, 5 chamber vacuum, 6..12 unused
        private readonly float[] _values = { 0.55f, -90f, 0.45f, 120f, -85f, 0, 0, 0, 0, 0, 0, 0 };

        public GR200StandIn(string path) : base(path)
        {
            Terminator = "\r\n";
        }

        public override string Name => "gr200";

        public override void Command(string[] words)
        {
            _values[int.Parse(words[0]) - 1] = float.Parse(words[1], CultureInfo.InvariantCulture);
        }

        protected override void Request(string request)
        {
            string[] fields = request.TrimStart('\x02').Split(',');
            int count = int.Parse(fields[1]);
            int first = int.Parse(fields[2]);
            if (!fields[0].EndsWith("DRS") || first < FirstRegister || first + count > FirstRegister + 2 * _values.Length)
            {
                Send("\x02" + fields[0] + ",NG\r\n");
                return;
            }
            StringBuilder reply = new StringBuilder("\x02" + fields[0] + ",OK");
            for (int register = first; register < first + count; register++)
            {
                uint bits = BitConverter.SingleToUInt32Bits(_values[(register - FirstRegister) / 2]);
                reply.Append(',').Append(((register - FirstRegister) % 2 == 0 ? bits >> 16 : bits & 0xFFFF).ToString("X4"));
            }
            Send(reply.Append("\r\n").ToString());
        }
    }
}
