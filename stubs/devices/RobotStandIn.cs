// Stand-in devices for VALRAFEN: the wafer-transfer robot on COM5, answering its driver
// (src/VALRAFEN/Module/Robot.cs). Requests end in CR: "GET s n", "PUT s n", "READY s n" (station s: 1 port 1,
// 2 port 2, 3 aligner, 4 aligner with flip, 5 chamber; slot n: 1-25 at a port, 1 elsewhere), "MAP p", "STATUS".
// A motion is acknowledged with the request itself (or refused with "ERR n", n from RobotAlarm) and ends after a
// short time with "END" ("MAP p" and 25 digits 0/1 for a mapping) or "ERR n". It keeps the 2x25 FOUP slots, the
// hand and the chamber and moves the wafer on a get or put; the aligner's wafer is the pre-aligner stand-in's.
// Control line: "robot foup <1|2> <slots>", slots e.g. "1-25", "1,3,5-7" or "none".
using System;
using System.Linq;
using System.Threading;

namespace VALRAFEN.StandIns
{
    public class RobotStandIn : SerialDevice
    {
        private const int MoveMilliseconds = 300;
        private readonly object _lock = new object();
        private bool _busy;

        /// <summary> Wafers in the FOUPs: [port - 1, slot - 1]. </summary>
        public bool[,] Slots { get; } = new bool[2, 25];

        public bool Hand { get; private set; }

        /// <summary> The pre-aligner stand-in whose chuck is the aligner station (stations 3 and 4). </summary>
        public PreAlignerStandIn PreAligner { get; set; }

        public bool Chamber { get; private set; }

        /// <summary> Station the arm stands at (after a get, put or get-ready), 0 at home. </summary>
        public int ArmStation { get; private set; }

        public override string Name => "robot";

        public RobotStandIn(string path) : base(path)
        {
            Terminator = "\r";
        }

        public override void Command(string[] words)
        {
            if (words.Length != 3 || words[0] != "foup" || (words[1] != "1" && words[1] != "2"))
            {
                throw new ArgumentException("robot foup <1|2> <slots>");
            }
            int port = int.Parse(words[1]) - 1;
            lock (_lock)
            {
                for (int slot = 0; slot < 25; slot++)
                {
                    Slots[port, slot] = false;
                }
                foreach (string range in words[2] == "none" ? new string[0] : words[2].Split(','))
                {
                    int[] ends = range.Split('-').Select(int.Parse).ToArray();
                    for (int slot = ends[0]; slot <= ends[ends.Length - 1]; slot++)
                    {
                        Slots[port, slot - 1] = true;
                    }
                }
            }
        }

        protected override void Request(string request)
        {
            string[] words = request.Split(' ');
            lock (_lock)
            {
                if (words[0] == "STATUS")
                {
                    Send(string.Format("STATUS {0}\r", Hand ? 1 : 0));
                    return;
                }
                string error = Check(words);
                if (error != null)
                {
                    Send("ERR " + error + "\r");
                    return;
                }
                _busy = true;
                Send(request + "\r");
            }
            new Thread(() =>
            {
                Thread.Sleep(words[0] == "MAP" ? 2 * MoveMilliseconds : MoveMilliseconds);
                Move(words);
            }) { IsBackground = true }.Start();
        }

        /// <summary> Null when the motion can start, else the RobotAlarm number refusing it. </summary>
        private string Check(string[] words)
        {
            int station, slot = 1;
            if (_busy) return "371";                                    // ERR_NOW_ON_MOVE
            if (words[0] == "MAP")
            {
                if (words.Length != 2) return "333";                    // ERR_INVALID_FORMAT
                return words[1] == "1" || words[1] == "2" ? null : "312"; // ERR_INVALID_STATION
            }
            if (words[0] != "GET" && words[0] != "PUT" && words[0] != "READY") return "301"; // ERR_INVALID_COMMAND
            if (words.Length != 3 || !int.TryParse(words[1], out station) || !int.TryParse(words[2], out slot)) return "333";
            if (station < 1 || station > 5) return "312";
            if (slot < 1 || slot > (station <= 2 ? 25 : 1)) return "314"; // ERR_INVALID_SLOT
            if (words[0] == "GET" && Hand) return "202";                // ERR_WAFER_BEFORE_GET
            if (words[0] == "PUT" && !Hand) return "203";               // ERR_NO_WAFER_BEFORE_PUT
            return null;
        }

        private void Move(string[] words)
        {
            string reply = "END";
            lock (_lock)
            {
                if (words[0] == "MAP")
                {
                    int port = int.Parse(words[1]) - 1;
                    reply = "MAP " + words[1] + " " + string.Concat(Enumerable.Range(0, 25).Select(s => Slots[port, s] ? '1' : '0'));
                }
                else
                {
                    int station = int.Parse(words[1]);
                    int slot = int.Parse(words[2]);
                    ArmStation = station;
                    if (words[0] == "GET" && !Place(station, slot))
                    {
                        reply = "ERR 206";                              // ERR_NO_WAFER_DURING_GET
                    }
                    else if (words[0] == "PUT" && Place(station, slot))
                    {
                        reply = "ERR 207";                              // ERR_WAFER_DURING_PUT
                    }
                    else if (words[0] != "READY")
                    {
                        Hand = words[0] == "GET";
                        SetPlace(station, slot, !Hand);
                    }
                }
                _busy = false;
                Send(reply + "\r");
            }
        }

        private bool Place(int station, int slot)
        {
            return station <= 2 ? Slots[station - 1, slot - 1] : station == 5 ? Chamber : PreAligner != null && PreAligner.Wafer;
        }

        private void SetPlace(int station, int slot, bool wafer)
        {
            if (station <= 2) Slots[station - 1, slot - 1] = wafer;
            else if (station == 5) Chamber = wafer;
            else if (PreAligner != null) PreAligner.Wafer = wafer;
        }
    }
}
