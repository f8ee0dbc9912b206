/*
 * Polls a temperature controller over a serial line every 500 ms and keeps the last reading in
 * Temperature. Each read builds an ASCII frame of STX, node, command text and EXT, then appends an
 * XOR check character from GetBCC. It sends the frame through the base class, checks the reply's
 * check character the same way and cuts the reply into fixed-width fields. When the port is
 * closed, the loop reopens it and raises a disconnect alarm on failure, making no further attempts
 * while that alarm stays listed.
 */
namespace VALRAFEN.Module
{
    using System;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;

    public class E5CC : ComPort
    {
        public int Temperature
        {
            get
            {
                return this._temperature;
            }
            set
            {
                this._temperature = value;
            }
        }
        private char STX = Convert.ToChar(2);
        private char EXT = Convert.ToChar(3);
        private int _temperature;
        private Equipment _equipment;

        private Thread t_statusUpdate;
        /// <summary>
        /// The base is built with "COM1", but the port name is replaced with COM6 right after,
        /// together with 9600 baud, 7 data bits, even parity and two stop bits.
        /// </summary>
        public E5CC(Equipment equipment) : base("COM1")
        {
            this.serialPort.PortName = "COM6";
            this.serialPort.BaudRate = 9600;
            this.serialPort.Parity = Parity.Even;
            this.serialPort.DataBits = 7;
            this.serialPort.StopBits = StopBits.Two;

            this.serialPort.Handshake = Handshake.RequestToSend;
            this.serialPort.ReadTimeout = 1000;

            this.ReceiveWaitSeconds = 0.1;
            this.Terminator = null;

            this._equipment = equipment;

            this.t_statusUpdate = new Thread(statusUpdate);
            this.t_statusUpdate.Start();
        }
        /// <summary>
        /// Exceptions from a read, such as a malformed reply, are logged and the loop goes on, so
        /// Temperature keeps its previous value.
        /// </summary>
        public void statusUpdate()
        {
            while (!this._equipment.IsDisposed)
            {
                try
                {
                    Thread.Sleep(500);
                    if (this.IsOpen)
                    {
                        this.ReadCurrentTemperature();
                    }
                    else
                    {
                        if (this._equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == AlarmCode.AL_0054_TEMPCONTROLER_DISCONNECTED))
                        {
                            continue;
                        }
                        if (this.Open() == false)
                        {
                            this._equipment.alarmManager.Occur(AlarmCode.AL_0054_TEMPCONTROLER_DISCONNECTED);
                            continue;
                        }
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// XORs every character after the first (the STX), so the trailing EXT is included. The
        /// hex-string round trip leaves the byte values unchanged. For STX + "A" + EXT the result
        /// is 0x41 ^ 0x03 = 0x42. A one-character string leaves an empty field, and int.Parse then
        /// throws.
        /// </summary>
        private char GetBCC(string command)
        {
            byte[] values = Encoding.Default.GetBytes(command);
            string datas = string.Empty;

            for (int i = 1; i < values.Length; i++)
            {
                datas += string.Format("{0:X2}", values[i]);
                if (i != values.Length - 1)
                    datas += ",";
            }
            string[] dataArray = datas.Split(',');

            int XOR = int.Parse(dataArray[0], System.Globalization.NumberStyles.HexNumber);

            for (int i = 1; i < dataArray.Length; i++)
            {
                XOR = XOR ^ int.Parse(dataArray[i], System.Globalization.NumberStyles.HexNumber);
            }
            return Convert.ToChar(XOR);
        }

        private bool ReadVariableArea(int node, string variableType, string readStartAddress, string numberOfElements, out string receivedData)
        {
            receivedData = string.Empty;
            // With node 1, type "C0", address "0000" and count "0001", this gives STX "01"
            // "0000101" "C0" "0000" "00" "0001" EXT, to which the check character is then
            // appended.
            string command = string.Format("{0}{1:X2}0000101{2}{3}00{4}{5}", STX, node, variableType, readStartAddress, numberOfElements, EXT);
            char bcc = this.GetBCC(command);
            command += bcc.ToString();

            char[] commandFrame;
            VariableArea variableArea = new VariableArea();
            // A false result covers both an empty reply and a check-character mismatch;
            // receivedData stays empty in both cases.
            if (this.WriteRead(command, out commandFrame))
            {
                this.GetVariableArea(commandFrame, out variableArea);
                receivedData = variableArea.readData;
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Fields by position: STX at 0, node 1–2, slave address 3–4, function code 5–6, MRC 7–8,
        /// SRC 9–10 and response code 11–14. The read data runs from 15 up to the last two
        /// characters, which are EXT and the check character. A 25-character frame gives 8 data
        /// characters; a frame shorter than 17 throws.
        /// </summary>
        private void GetVariableArea(char[] commandFrame, out VariableArea variableArea)
        {
            variableArea = new VariableArea();

            char[] node = new char[2];
            char[] slaveAddress = new char[2];
            char[] functionCode = new char[2];
            char[] MRC = new char[2];
            char[] SRC = new char[2];
            char[] responseCode = new char[4];
            char[] readData = new char[commandFrame.Length - 15 - 2];

            Array.Copy(commandFrame, 1, node, 0, 2);
            Array.Copy(commandFrame, 3, slaveAddress, 0, 2);
            Array.Copy(commandFrame, 5, functionCode, 0, 2);
            Array.Copy(commandFrame, 7, MRC, 0, 2);
            Array.Copy(commandFrame, 9, SRC, 0, 2);
            Array.Copy(commandFrame, 11, responseCode, 0, 4);
            Array.Copy(commandFrame, 15, readData, 0, commandFrame.Length - 15 - 2);

            variableArea.Node = new string(node);
            variableArea.slaveAddress = new string(slaveAddress);
            variableArea.functionCode = new string(functionCode);
            variableArea.MRC = new string(MRC);
            variableArea.SRC = new string(SRC);
            variableArea.responseCode = new string(responseCode);
            variableArea.readData = new string(readData);
        }

        public int ReadCurrentTemperature()
        {
            int temperature = 0;
            string receivedData;
            // Reads one element of area "C0" at address 0000 from node 1.
            if (this.ReadVariableArea(1, "C0", "0000", string.Format("{0:X4}", 1), out receivedData))
            {
                // The reply data is parsed as hex, so "000000FA" gives 250; a failed read stores 0
                // instead.
                temperature = int.Parse(receivedData, System.Globalization.NumberStyles.HexNumber);
            }
            this.Temperature = temperature;
            return temperature;
        }

        public bool WriteRead(string command, out char[] receivedData)
        {
            receivedData = null;
            // Delegates the transfer to the base class's string WriteRead; only the reply's
            // framing is checked here.
            string receive = this.WriteRead(command);
            if (receive != string.Empty)
            {
                // Recomputes the check over everything except the last character and compares it
                // with that character. Because GetBCC skips the first character, the reply is
                // expected to begin with STX.
                char bcc = this.GetBCC(receive.Remove(receive.Length - 1, 1));
                if (bcc == receive[receive.Length - 1])
                {
                    receivedData = receive.ToCharArray();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        struct VariableArea
        {
            public string Node;
            public string slaveAddress;
            public string functionCode;
            public string MRC;
            public string SRC;
            public string responseCode;
            public string readData;
        }
    }
}
