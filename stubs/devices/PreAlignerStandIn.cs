// Stand-in devices for VALRAFEN: the wafer pre-aligner on COM4, written from src/VALRAFEN/Module/PreAligner.cs.
// Each command ends with "\r"; the answer is the echo, "\r", the result, "\r". The commands the driver follows with
// a second read (ALIGN, HOME, VAC ON, RQ PARA, ALARM CODE) get the echo at once and the result after the motion.
// A failed command answers "ERR <n>" (3 vacuum: no wafer on the chuck, 4 no wafer, 1 pins up under vacuum);
// an unknown command gets "ERR 999" alone. STATUS sensor tokens read 0 when active.
// Control: "prealigner wafer 1 <dx> <dy>" puts a wafer with that centre offset (mm) on it, "prealigner wafer 0" takes it off.
// The robot stand-in puts and takes its wafer through Wafer (a wafer it puts lies centred).
using System.Globalization;
using System.Threading;

namespace VALRAFEN.StandIns
{
    public class PreAlignerStandIn : SerialDevice
    {
        private const int MotionMilliseconds = 500;
        private const int AnswerMilliseconds = 300;

        private bool _wafer;
        private bool _vacuum;
        private bool _pinUp;
        private bool _home;
        private double _waferX;
        private double _waferY;
        private double _x;
        private double _y;
        private double _t;
        private double _alignOffset;
        private int _error;

        public PreAlignerStandIn(string path) : base(path)
        {
            Terminator = "\r";
        }

        public override string Name => "prealigner";

        /// <summary> A wafer on the chuck, centred. </summary>
        public bool Wafer
        {
            get { return _wafer; }
            set
            {
                _wafer = value;
                _waferX = _waferY = 0;
                _vacuum &= value;
            }
        }

        public override void Command(string[] words)
        {
            if (words[0] == "wafer")
            {
                Wafer = words[1] == "1";
                _waferX = Wafer ? double.Parse(words[2], CultureInfo.InvariantCulture) : 0;
                _waferY = Wafer ? double.Parse(words[3], CultureInfo.InvariantCulture) : 0;
            }
        }

        private static string Sensor(bool active) => active ? "0" : "1";

        private string Error(int code)
        {
            _error = code;
            return "ERR " + code;
        }

        /// <summary> Centres the wafer (stage X/Y take its offset) and turns the notch to the angle. </summary>
        private string Align(double angle)
        {
            if (!_wafer) return Error(4);
            _x = _waferX;
            _y = _waferY;
            _t = angle + _alignOffset;
            _home = false;
            return "OK";
        }

        private void Answer(string echo, string result, int delayMilliseconds = 0)
        {
            if (delayMilliseconds == 0)
            {
                Send(echo + "\r" + result + "\r");
                return;
            }
            Send(echo + "\r");
            Thread.Sleep(delayMilliseconds);
            Send(result + "\r");
        }

        protected override void Request(string request)
        {
            string[] words = request.Split(' ');
            bool withAngle = words[0] == "ALIGN" || words[0] == "AGAIN" || words[0] == "OFFSET";
            double argument = withAngle ? double.Parse(words[1], CultureInfo.InvariantCulture) : 0;
            switch (withAngle ? words[0] : request)
            {
                case "VER":
                    Answer(request, "V1.00");
                    break;
                case "STATUS":
                    Answer(request, $"READY:0 PINUP:{Sensor(_pinUp)} PINDN:{Sensor(!_pinUp)} RSV:1 RSV:1 RSV:1 RSV:1 " +
                        $"HOME:{Sensor(_home)} RSV:1 RSV:1 WAFER:{Sensor(_wafer)} VAC:{Sensor(_vacuum)}");
                    break;
                case "RQ POSITION":
                    Answer(request, string.Format(CultureInfo.InvariantCulture, "POS {0:f3} {1:f3} {2:f3}", _x, _y, _t));
                    break;
                case "ALIGN":
                    Answer(request, Align(argument), MotionMilliseconds);
                    break;
                case "AGAIN":
                    Answer(request, Align(argument));
                    break;
                case "CENTER":
                    Answer(request, Align(_t - _alignOffset));
                    break;
                case "HOME":
                    _x = _y = _t = 0;
                    _home = true;
                    Answer(request, "OK", MotionMilliseconds);
                    break;
                case "VAC ON":
                    _vacuum = _wafer && !_pinUp;
                    Answer(request, _vacuum ? "OK" : Error(3), AnswerMilliseconds);
                    break;
                case "VAC OFF":
                    _vacuum = false;
                    Answer(request, "OK");
                    break;
                case "PIN UP":
                    _pinUp |= !_vacuum;
                    Answer(request, _vacuum ? Error(1) : "OK");
                    break;
                case "PIN DN":
                    _pinUp = false;
                    Answer(request, "OK");
                    break;
                case "OFFSET":
                    _alignOffset = argument;
                    Answer(request, "OK");
                    break;
                case "RQ PARA":
                    Answer(request, string.Format(CultureInfo.InvariantCulture, "OFFSET {0:f3}", _alignOffset), AnswerMilliseconds);
                    break;
                case "ALARM CODE":
                    Answer(request, _error.ToString(), AnswerMilliseconds);
                    break;
                case "RQ LOG":
                    Answer(request, "ERR " + _error);
                    break;
                case "RQ PIN":
                    Answer(request, _pinUp ? "UP" : "DN");
                    break;
                case "RQ WAFER":
                    Answer(request, Sensor(_wafer));
                    break;
                case "RQ VAC":
                    Answer(request, Sensor(_vacuum));
                    break;
                default:
                    Send(Error(999) + "\r");
                    break;
            }
        }
    }
}
