// Stand-in for the vision PC (src/VALRAFEN/Module/VisionControl.cs): a TCP server on 127.0.0.1:9119 speaking the
// driver's frames (int32 little-endian body length, int16 command, body), each frame in one write.
// It answers vision ready (150, 151 with the recipe), wafer detection ready (250, 251), wafer detection start
// (252, 253 with the result), recipe switch (750, 751) and the alive request (1050). The detection result comes
// from the wafer's offset set by a control line: it reports the offset still left after the corrections it gave
// since vision ready (taking the stage to follow each one), and says aligned (result 1) once that is within
// Tolerance. The vision Y axis is opposite the stage's, so Y goes out negated.
// Control words: "offset <x> <y> <t>" (the correction the wafer needs, stage axes), "alarm <code>" (sends 950).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VALRAFEN.StandIns
{
    public class VisionStandIn : TcpDevice
    {
        /// <summary> Largest offset (mm, deg) the detection calls aligned </summary>
        public const double Tolerance = 0.005;

        private readonly List<short> _received = new List<short>();
        private readonly double[] _offset = new double[3];
        private readonly double[] _corrected = new double[3];
        private string _recipe = string.Empty;

        public override string Name => "vision";

        /// <summary> Commands received from the control, in order </summary>
        public short[] ReceivedCommands
        {
            get { lock (_received) return _received.ToArray(); }
        }

        public VisionStandIn(int port = 9119) : base(port)
        {
        }

        public override void Command(string[] words)
        {
            if (words.Length == 4 && words[0] == "offset")
            {
                lock (_offset)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        _offset[i] = double.Parse(words[i + 1], CultureInfo.InvariantCulture);
                        _corrected[i] = 0;
                    }
                }
            }
            else if (words.Length == 2 && words[0] == "alarm")
            {
                byte[] code = BitConverter.GetBytes(int.Parse(words[1]));
                foreach (NetworkStream stream in Streams)
                {
                    Send(stream, 950, code);
                }
            }
            else
            {
                throw new ArgumentException("expected: offset <x> <y> <t> | alarm <code>");
            }
        }

        protected override void Serve(NetworkStream stream)
        {
            byte[] header = new byte[6];
            while (!Disposed)
            {
                stream.ReadExactly(header, 0, header.Length);
                byte[] body = new byte[BitConverter.ToInt32(header, 0)];
                stream.ReadExactly(body, 0, body.Length);
                short command = BitConverter.ToInt16(header, 4);
                lock (_received) _received.Add(command);
                Request(stream, command, body);
            }
        }

        private void Request(NetworkStream stream, short command, byte[] body)
        {
            switch (command)
            {
                case 100: // vision ready (recipe name)
                    _recipe = Encoding.ASCII.GetString(body).TrimEnd('\0');
                    lock (_offset) Array.Clear(_corrected);
                    Send(stream, 150);
                    Send(stream, 151, RecipeName());
                    break;
                case 200: // wafer detection ready
                    Send(stream, 250);
                    Send(stream, 251);
                    break;
                case 202: // wafer detection start
                    Send(stream, 252);
                    Send(stream, 253, Detect());
                    break;
                case 700: // recipe switch (recipe name)
                    _recipe = Encoding.ASCII.GetString(body).TrimEnd('\0');
                    Send(stream, 750, BitConverter.GetBytes(_recipe.Length > 0 ? 1 : 0));
                    Send(stream, 751, RecipeName());
                    break;
                case 1000: // alive request
                    Send(stream, 1050, BitConverter.GetBytes(1));
                    break;
            }
        }

        private byte[] RecipeName()
        {
            byte[] name = new byte[20];
            Encoding.ASCII.GetBytes(_recipe, 0, Math.Min(_recipe.Length, name.Length), name, 0);
            return name;
        }

        /// <summary> int32 result (1 aligned), double x, y, t still to correct </summary>
        private byte[] Detect()
        {
            lock (_offset)
            {
                double[] left = _offset.Select((offset, i) => offset - _corrected[i]).ToArray();
                bool aligned = left.All(value => Math.Abs(value) <= Tolerance);
                if (!aligned)
                {
                    Array.Copy(_offset, _corrected, _offset.Length);
                }
                return BitConverter.GetBytes(aligned ? 1 : 0)
                    .Concat(BitConverter.GetBytes(left[0]))
                    .Concat(BitConverter.GetBytes(-left[1]))
                    .Concat(BitConverter.GetBytes(left[2])).ToArray();
            }
        }

        /// <summary> One frame in one write, then a short pause so that frames reach the control one by one </summary>
        private static void Send(NetworkStream stream, short command, byte[] body = null)
        {
            body = body ?? new byte[0];
            byte[] frame = BitConverter.GetBytes(body.Length).Concat(BitConverter.GetBytes(command)).Concat(body).ToArray();
            lock (stream)
            {
                stream.Write(frame, 0, frame.Length);
                Thread.Sleep(20);
            }
        }
    }
}
