// Stand-in devices for VALRAFEN: the chiller on COM10, a Modbus-ASCII slave (address 1) as its driver
// (src/VALRAFEN/Module/Chiller.cs) speaks to it: ":" + hex + LRC + CRLF. Function 03 reads the 13 registers from 0x0000,
// function 06 writes the set temperature (0x000B) or run (1) / stop (0) (0x000C) and is echoed. Running shows in
// status flag 1 bit 0 and holds the discharge temperature at the set temperature; stopped, it is the ambient.
// A frame with a wrong LRC is dropped, as a real slave does. Alarm flags are set with "chiller alarm <1|2|3> <bits>".
using System;
using System.Linq;

namespace VALRAFEN.StandIns
{
    public class ChillerStandIn : SerialDevice
    {
        private const int RegisterCount = 13;
        private const int SetTemperatureRegister = 0x0B;
        private const int RunRegister = 0x0C;

        private readonly ushort[] _registers = new ushort[RegisterCount];

        /// <summary> Alarm flags 1..3 (registers 0x0005..0x0007). </summary>
        public ushort[] AlarmFlags { get; } = new ushort[3];

        /// <summary> Discharge temperature of a stopped chiller, 0.1 °C. </summary>
        public ushort Ambient { get; set; } = 250;

        public override string Name => "chiller";

        public ChillerStandIn(string path) : base(path)
        {
            Terminator = "\r\n";
            _registers[SetTemperatureRegister] = 200; // 20.0 °C
            _registers[3] = 125;                      // electric resistivity 12.5
        }

        private static byte Lrc(byte[] bytes)
        {
            return (byte)-bytes.Sum(b => b);
        }

        private void Reply(byte[] message)
        {
            Send(":" + Convert.ToHexString(message) + Lrc(message).ToString("X2") + "\r\n");
        }

        protected override void Request(string request)
        {
            byte[] frame = Convert.FromHexString(request.TrimStart(':'));
            byte[] message = frame.Take(frame.Length - 1).ToArray();
            if (frame.Length < 7 || frame[0] != 0x01 || Lrc(message) != frame[^1])
            {
                return;
            }
            int register = frame[2] << 8 | frame[3];
            int value = frame[4] << 8 | frame[5];
            lock (_registers)
            {
                if (frame[1] == 0x03 && register + value <= RegisterCount)
                {
                    Update();
                    byte[] data = _registers.Skip(register).Take(value).SelectMany(r => new[] { (byte)(r >> 8), (byte)r }).ToArray();
                    Reply(new byte[] { 0x01, 0x03, (byte)data.Length }.Concat(data).ToArray());
                }
                else if (frame[1] == 0x06 && (register == SetTemperatureRegister || register == RunRegister))
                {
                    _registers[register] = (ushort)value;
                    Reply(message);
                }
                else
                {
                    Reply(new byte[] { 0x01, (byte)(frame[1] | 0x80), 0x02 }); // illegal data address
                }
            }
        }

        private void Update()
        {
            bool running = _registers[RunRegister] == 1;
            _registers[0] = running ? _registers[SetTemperatureRegister] : Ambient;
            _registers[2] = (ushort)(running ? 35 : 0); // discharge pressure 0.35 MPa
            _registers[4] = (ushort)(running ? 1 : 0);
            AlarmFlags.CopyTo(_registers, 5);
        }

        public override void Command(string[] words)
        {
            if (words.Length != 3 || words[0] != "alarm")
            {
                throw new ArgumentException("use: alarm <1|2|3> <bits>");
            }
            AlarmFlags[int.Parse(words[1]) - 1] = ushort.Parse(words[2]);
        }
    }
}
