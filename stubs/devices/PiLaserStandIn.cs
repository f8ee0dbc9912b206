// Stand-in devices for VALRAFEN: the PiLaser pulsed laser on COM12, written from its driver
// (src/VALRAFEN/Module/PiLaser.cs). Frames are hex text ending in "\r", closed by a 16-bit byte sum:
// read "01 00 AA CC sum" is answered "01 NN AA CC data sum"; write "00 NN AA CC data sum" gets no answer.
// It keeps every written value and reads it back; the shutter and LDD enables show in the status bits, the set
// current in the actual current while the LDD is on, a set point in the actual temperature; its network address
// (IP, subnet mask, gateway) is NetworkAddress. The faults it reports
// are set with "pilaser fault <soft|board|system|general|temperature> <bits>"; a system reset clears them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALRAFEN.StandIns
{
    public class PiLaserStandIn : SerialDevice
    {
        /// <summary> Data length of each command's value. </summary>
        private static readonly Dictionary<byte, int> Lengths = new Dictionary<byte, int>
        {
            [0x04] = 1, [0x0C] = 2, [0x0D] = 2, [0x0F] = 5, [0x10] = 1, [0x11] = 2, [0x12] = 2, [0x13] = 2, [0x14] = 2,
            [0x15] = 4, [0x21] = 3, [0x23] = 1, [0x24] = 1, [0x25] = 1, [0x27] = 1, [0x28] = 2, [0x29] = 2, [0x2B] = 1,
            [0x2C] = 2, [0x2D] = 2, [0x31] = 2, [0x32] = 2, [0x53] = 1, [0x54] = 3, [0x55] = 2, [0x56] = 1, [0x57] = 2,
            [0x58] = 2, [0x59] = 2, [0x67] = 1, [0x68] = 1, [0x69] = 1, [0x71] = 4, [0x74] = 2, [0x76] = 2, [0x98] = 12,
        };

        /// <summary> Readings and states the laser makes itself; they cannot be written. </summary>
        private static readonly byte[] ReadOnly = { 0x0C, 0x0D, 0x0F, 0x12, 0x13, 0x15, 0x32, 0x71, 0x74, 0x76, 0x98 };

        private const byte SystemReset = 0x07;

        private readonly Dictionary<(byte Address, byte Command), long> _values = new Dictionary<(byte, byte), long>
        {
            [(0, 0x14)] = 4000,            // max current 40.00 A
            [(0, 0x15)] = 12345,           // LDD hours 1234.5 h
            [(0, 0x21)] = 100000,          // PRF 100 kHz
            [(0, 0x31)] = 4500, [(1, 0x31)] = 5000, [(2, 0x31)] = 2500, // SHG, THG, LD1 set points (0.01 °C)
            [(0, 0x57)] = 1, [(0, 0x58)] = 1, [(0, 0x59)] = 1,
            [(0, 0x74)] = 25,              // flow 2.5
            [(0, 0x76)] = 30,              // humidity 30 %
        };

        public byte SoftFaults { get; set; }
        public byte BoardFaults { get; set; }
        public byte SystemFaults { get; set; }
        public byte GeneralAlarms { get; set; }
        public byte TemperatureFaults { get; set; }

        /// <summary> The laser's own network settings, read with 0x98: IP, subnet mask, gateway. </summary>
        public byte[] NetworkAddress { get; set; } = { 192, 168, 1, 20, 255, 255, 255, 0, 192, 168, 1, 1 };

        public override string Name => "pilaser";

        public PiLaserStandIn(string path) : base(path)
        {
            Terminator = "\r";
        }

        private bool ShutterEnabled => Value(0, 0x04) == 1;

        private bool LddOn => Value(0, 0x10) == 1;

        private long Value(byte address, byte command)
        {
            lock (_values)
            {
                return _values.TryGetValue((address, command), out long value) ? value : 0;
            }
        }

        protected override void Request(string request)
        {
            byte[] frame = Convert.FromHexString(request);
            int sum = frame.Take(frame.Length - 2).Sum(b => b);
            if (frame.Length < 6 || (frame[^2] << 8 | frame[^1]) != (sum & 0xFFFF))
            {
                return; // a frame with a wrong sum is dropped
            }
            byte address = frame[2];
            byte command = frame[3];
            if (frame[0] == 0x01 && Lengths.TryGetValue(command, out int length))
            {
                byte[] reply = new byte[] { 0x01, (byte)length, address, command }.Concat(Data(address, command, length)).ToArray();
                int replySum = reply.Sum(b => b);
                Send(Convert.ToHexString(reply) + $"{replySum & 0xFFFF:X4}\r");
            }
            else if (frame[0] == 0x00 && command == SystemReset)
            {
                SoftFaults = BoardFaults = SystemFaults = GeneralAlarms = TemperatureFaults = 0;
            }
            else if (frame[0] == 0x00 && Lengths.TryGetValue(command, out length) && frame[1] == length && !ReadOnly.Contains(command))
            {
                lock (_values)
                {
                    _values[(address, command)] = frame.Skip(4).Take(length).Aggregate(0L, (value, b) => value << 8 | b);
                }
            }
        }

        private byte[] Data(byte address, byte command, int length)
        {
            switch (command)
            {
                case 0x0C:
                    return new byte[] { 0, SoftFaults };
                case 0x0D:
                    return new byte[] { 0, BoardFaults };
                case 0x0F:
                    // power on, shutter, key switch, LDD on; state: init, setup, running, standby, soft fault, hard fault
                    byte status = (byte)(0x05 | (ShutterEnabled ? 0x02 : 0) | (LddOn ? 0x08 : 0));
                    byte state = (byte)(BoardFaults != 0 || SystemFaults != 0 ? 0x20 : SoftFaults != 0 ? 0x10 : LddOn ? 0x04 : 0x08);
                    return new byte[] { status, SystemFaults, GeneralAlarms, TemperatureFaults, state };
                case 0x98:
                    return NetworkAddress;
            }
            long value = command == 0x12 ? (LddOn ? Value(0, 0x11) : 0)
                : command == 0x32 ? Value(address, 0x31)
                : Value(address, command);
            return Enumerable.Range(0, length).Select(i => (byte)(value >> (8 * (length - 1 - i)))).ToArray();
        }

        public override void Command(string[] words)
        {
            if (words.Length != 3 || words[0] != "fault")
            {
                throw new ArgumentException("use: fault <soft|board|system|general|temperature> <bits>");
            }
            byte bits = byte.Parse(words[2]);
            switch (words[1])
            {
                case "soft": SoftFaults = bits; break;
                case "board": BoardFaults = bits; break;
                case "system": SystemFaults = bits; break;
                case "general": GeneralAlarms = bits; break;
                case "temperature": TemperatureFaults = bits; break;
                default: throw new ArgumentException("unknown fault group " + words[1]);
            }
        }
    }
}
