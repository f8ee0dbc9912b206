// Stand-in devices for VALRAFEN: the E5CC temperature controller on COM6, answering the CompoWay/F frame its driver
// (src/VALRAFEN/Module/E5CC.cs) sends: STX node(2) sub-address(2) SID(1) MRC/SRC "0101" (read variable area)
// type(2) address(4) bit(2) count(4) ETX BCC, BCC = XOR of the bytes after STX up to ETX. The answer is
// STX node sub-address end code "00" "0101" response code, the data, ETX BCC, without terminator. It reads the
// process value (type C0, address 0000, 8 hex digits); set it with "e5cc temperature <value>".
using System;
using System.Linq;

namespace VALRAFEN.StandIns
{
    public class E5CCStandIn : SerialDevice
    {
        private const char Stx = '\x02';
        private const char Etx = '\x03';

        /// <summary> Process value (the controller's unit). </summary>
        public int Temperature { get; set; } = 25;

        public override string Name => "e5cc";

        public E5CCStandIn(string path) : base(path)
        {
            Terminator = null;
        }

        private static char Bcc(string text)
        {
            return (char)text.Aggregate(0, (bcc, c) => bcc ^ c);
        }

        protected override void Request(string request)
        {
            if (request.Length != 24 || request[0] != Stx || request[^2] != Etx || Bcc(request[1..^1]) != request[^1]
                || request.Substring(6, 4) != "0101")
            {
                return;
            }
            string address = request.Substring(1, 4);
            bool processValue = request.Substring(10, 6) == "C00000" && request.Substring(18, 4) == "0001";
            string answer = address + "00" + "0101" + (processValue ? "0000" + Temperature.ToString("X8") : "1100") + Etx;
            Send(Stx + answer + Bcc(answer));
        }

        public override void Command(string[] words)
        {
            if (words.Length != 2 || words[0] != "temperature")
            {
                throw new ArgumentException("use: temperature <value>");
            }
            Temperature = int.Parse(words[1]);
        }
    }
}
