// Stand-in for the EasyModbus library (not served by any package registry): a small Modbus-TCP client
// with only the members that src/VALRAFEN/Module/Crevis.cs calls. Written for this project from its callers.
using System;
using System.IO;
using System.Net.Sockets;

namespace EasyModbus
{
    public class ModbusClient
    {
        private TcpClient _tcpClient;
        private NetworkStream _stream;
        private ushort _transactionId;
        private readonly object _lock = new object();

        public string IPAddress { get; set; } = "127.0.0.1";

        public int Port { get; set; } = 502;

        public byte UnitIdentifier { get; set; } = 1;

        public int ConnectionTimeout { get; set; } = 1000;

        public bool Connected
        {
            get { return _tcpClient != null && _tcpClient.Connected; }
        }

        public void Connect()
        {
            lock (_lock)
            {
                Disconnect();
                TcpClient client = new TcpClient();
                if (!client.ConnectAsync(IPAddress, Port).Wait(ConnectionTimeout))
                {
                    client.Dispose();
                    throw new TimeoutException("Modbus connection timed out: " + IPAddress + ":" + Port);
                }
                client.ReceiveTimeout = ConnectionTimeout;
                client.SendTimeout = ConnectionTimeout;
                _tcpClient = client;
                _stream = client.GetStream();
            }
        }

        public void Disconnect()
        {
            lock (_lock)
            {
                _stream?.Dispose();
                _tcpClient?.Dispose();
                _stream = null;
                _tcpClient = null;
            }
        }

        /// <summary> FC01 Read Coils </summary>
        public bool[] ReadCoils(int startingAddress, int quantity)
        {
            // EasyModbus rejects a starting address over 65535 or a quantity over 2000 with an
            // ArgumentException before sending, but this stub sends any values without that check.
            byte[] data = Transact(1, Word(startingAddress), Word(quantity));
            bool[] coils = new bool[quantity];
            for (int i = 0; i < quantity; i++)
            {
                coils[i] = (data[1 + i / 8] & (1 << (i % 8))) != 0;
            }
            return coils;
        }

        /// <summary> FC04 Read Input Registers </summary>
        public int[] ReadInputRegisters(int startingAddress, int quantity)
        {
            // EasyModbus rejects a starting address over 65535 or a quantity over 125 with an
            // ArgumentException before sending, but this stub sends any values without that check.
            byte[] data = Transact(4, Word(startingAddress), Word(quantity));
            int[] registers = new int[quantity];
            for (int i = 0; i < quantity; i++)
            {
                registers[i] = (short)((data[1 + i * 2] << 8) | data[2 + i * 2]);
            }
            return registers;
        }

        /// <summary> FC05 Write Single Coil </summary>
        public void WriteSingleCoil(int startingAddress, bool value)
        {
            Transact(5, Word(startingAddress), value ? new byte[] { 0xFF, 0x00 } : new byte[] { 0x00, 0x00 });
        }

        /// <summary> FC06 Write Single Register </summary>
        public void WriteSingleRegister(int startingAddress, int value)
        {
            Transact(6, Word(startingAddress), Word(value));
        }

        private static byte[] Word(int value)
        {
            return new byte[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary> MBAP Header + PDU 를 보내고 응답 PDU 의 Data (Function Code 뒤) 를 돌려준다 </summary>
        private byte[] Transact(byte functionCode, byte[] first, byte[] second)
        {
            lock (_lock)
            {
                if (_stream == null)
                {
                    throw new IOException("Modbus client is not connected");
                }
                ushort id = ++_transactionId;
                byte[] request = new byte[12];
                request[0] = (byte)(id >> 8);
                request[1] = (byte)id;
                request[5] = 6;
                request[6] = UnitIdentifier;
                request[7] = functionCode;
                Array.Copy(first, 0, request, 8, 2);
                Array.Copy(second, 0, request, 10, 2);
                _stream.Write(request, 0, request.Length);

                byte[] header = ReadExactly(7);
                int length = (header[4] << 8) | header[5];
                byte[] pdu = ReadExactly(length - 1);
                if (((header[0] << 8) | header[1]) != id)
                {
                    throw new IOException("Modbus transaction id mismatch");
                }
                if (pdu[0] == (functionCode | 0x80))
                {
                    throw new IOException("Modbus exception code " + pdu[1] + " for function " + functionCode);
                }
                byte[] data = new byte[pdu.Length - 1];
                Array.Copy(pdu, 1, data, 0, data.Length);
                return data;
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int read = _stream.Read(buffer, offset, count - offset);
                if (read == 0)
                {
                    throw new IOException("Modbus connection closed");
                }
                offset += read;
            }
            return buffer;
        }
    }
}
