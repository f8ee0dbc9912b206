// Stand-in for the Crevis Modbus-TCP remote I/O (src/VALRAFEN/Module/Crevis.cs): a Modbus-TCP server on
// 127.0.0.1:502 with the driver's map. Digital inputs are coils 0x40.. (56), digital outputs coils 0x1040.. (40),
// analog inputs input registers 0.. (4), analog outputs holding registers 0x800.. (4) read back from the input
// registers at the same addresses. Like the machine's wiring, the gate valves, the lift-pin valves and the chuck
// vacuum show on their sensor inputs a short time after they are written, and the MFC flow follows its set point
// while the N2 MFC valve is on. Other addresses and functions answer a Modbus exception.
// Control words: "input CST_DETECTOR_1 on" (an input by name or index, on|off).
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace VALRAFEN.StandIns
{
    public class CrevisStandIn : TcpDevice
    {
        private const int InputStart = 0x40, InputCount = 56, OutputStart = 0x1040, OutputCount = 40;
        private const int AnalogInputStart = 0, AnalogOutputStart = 0x800, AnalogCount = 4;
        private const int MfcValve = 19;

        /// <summary> How long a cylinder or the chuck vacuum takes to reach its sensor </summary>
        public static readonly TimeSpan TravelTime = TimeSpan.FromMilliseconds(200);

        private static readonly Dictionary<string, int> InputNames = new Dictionary<string, int>
        {
            { "CST_DETECTOR_1", 16 }, { "CST_DETECTOR_2", 17 },
        };

        private readonly bool[] _inputs = new bool[InputCount];
        private readonly bool[] _outputs = new bool[OutputCount];
        private readonly int[] _holding = new int[AnalogCount];
        private readonly Actuator[] _actuators =
        {
            new Actuator(16, 17, 24, 25), // gate open/close valves -> CMB_GATE_OPEN/CLOSE
            new Actuator(21, 22, 26, 27), // WAFER_UP/DOWN_SOL -> WAFER_UP/DOWN_CYLINDER
            new Actuator(27, -1, 36, -1), // VAC_CHUCK_ON -> CMB_VACUUM_PRESSURE
        };

        public override string Name => "crevis";

        public CrevisStandIn(int port = 502) : base(port)
        {
        }

        public override void Command(string[] words)
        {
            if (words.Length != 3 || words[0] != "input")
            {
                throw new ArgumentException("expected: input <name|index> on|off");
            }
            int index = int.TryParse(words[1], out int number) ? number : InputNames[words[1]];
            lock (_inputs)
            {
                _inputs[index] = words[2] == "on";
            }
        }

        protected override void Serve(NetworkStream stream)
        {
            while (!Disposed)
            {
                byte[] header = ReadExactly(stream, 7);
                byte[] pdu = ReadExactly(stream, ((header[4] << 8) | header[5]) - 1);
                byte[] reply = Reply(pdu);
                byte[] frame = new byte[7 + reply.Length];
                Array.Copy(header, frame, 4);
                frame[4] = (byte)((reply.Length + 1) >> 8);
                frame[5] = (byte)(reply.Length + 1);
                frame[6] = header[6];
                Array.Copy(reply, 0, frame, 7, reply.Length);
                stream.Write(frame, 0, frame.Length);
            }
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            stream.ReadExactly(buffer, 0, count);
            return buffer;
        }

        /// <summary> Reply PDU (function code and data) of one request PDU </summary>
        private byte[] Reply(byte[] pdu)
        {
            byte function = pdu[0];
            int address = pdu.Length >= 5 ? (pdu[1] << 8) | pdu[2] : -1;
            int value = pdu.Length >= 5 ? (pdu[3] << 8) | pdu[4] : -1;
            lock (_inputs)
            {
                Update();
                switch (function)
                {
                    case 1: // Read Coils
                        bool[] coils = Block(address, value, InputStart, _inputs) ?? Block(address, value, OutputStart, _outputs);
                        if (coils == null) return Exception(function, value < 1 || value > 2000 ? 3 : 2);
                        byte[] bits = new byte[2 + (value + 7) / 8];
                        bits[0] = function;
                        bits[1] = (byte)(bits.Length - 2);
                        for (int i = 0; i < value; i++)
                        {
                            if (coils[i]) bits[2 + i / 8] |= (byte)(1 << (i % 8));
                        }
                        return bits;
                    case 4: // Read Input Registers
                        int[] registers = Block(address, value, AnalogInputStart, AnalogInputs()) ?? Block(address, value, AnalogOutputStart, _holding);
                        if (registers == null) return Exception(function, value < 1 || value > 125 ? 3 : 2);
                        byte[] words = new byte[2 + value * 2];
                        words[0] = function;
                        words[1] = (byte)(value * 2);
                        for (int i = 0; i < value; i++)
                        {
                            words[2 + i * 2] = (byte)(registers[i] >> 8);
                            words[3 + i * 2] = (byte)registers[i];
                        }
                        return words;
                    case 5: // Write Single Coil
                        if (address < OutputStart || address >= OutputStart + OutputCount) return Exception(function, 2);
                        if (value != 0xFF00 && value != 0) return Exception(function, 3);
                        _outputs[address - OutputStart] = value == 0xFF00;
                        Update();
                        return pdu;
                    case 6: // Write Single Register
                        if (address < AnalogOutputStart || address >= AnalogOutputStart + AnalogCount) return Exception(function, 2);
                        _holding[address - AnalogOutputStart] = value;
                        return pdu;
                    default:
                        return Exception(function, 1);
                }
            }
        }

        /// <summary> quantity items of block from address, null when they are not all in it </summary>
        private static T[] Block<T>(int address, int quantity, int start, T[] block)
        {
            if (quantity < 1 || address < start || address + quantity > start + block.Length) return null;
            T[] items = new T[quantity];
            Array.Copy(block, address - start, items, 0, quantity);
            return items;
        }

        private static byte[] Exception(byte function, int code)
        {
            return new byte[] { (byte)(function | 0x80), (byte)code };
        }

        /// <summary> MFC flow (input register 0, 1638 per V) follows the set point (410 per V) while the MFC valve is on </summary>
        private int[] AnalogInputs()
        {
            int[] registers = new int[AnalogCount];
            registers[0] = _outputs[MfcValve] ? _holding[0] * 1638 / 410 : 0;
            return registers;
        }

        private void Update()
        {
            foreach (Actuator actuator in _actuators)
            {
                actuator.Update(_outputs, _inputs);
            }
        }

        /// <summary> A cylinder (valve A/B, sensor A/B) or, with no B, a single valve and its sensor </summary>
        private sealed class Actuator
        {
            private readonly int _valveA, _valveB, _sensorA, _sensorB;
            private bool _towardA;
            private DateTime _arrival = DateTime.MinValue;

            public Actuator(int valveA, int valveB, int sensorA, int sensorB)
            {
                _valveA = valveA;
                _valveB = valveB;
                _sensorA = sensorA;
                _sensorB = sensorB;
            }

            public void Update(bool[] outputs, bool[] inputs)
            {
                bool a = outputs[_valveA];
                bool b = _valveB < 0 ? !a : outputs[_valveB];
                if (a != b && a != _towardA)
                {
                    _towardA = a;
                    _arrival = DateTime.Now + TravelTime;
                }
                bool arrived = DateTime.Now >= _arrival;
                inputs[_sensorA] = arrived && _towardA;
                if (_sensorB >= 0) inputs[_sensorB] = arrived && !_towardA;
            }
        }
    }
}
