/*
 * Polls a measuring instrument on COM7 every 100 ms and caches floating-point readings in a
 * dictionary keyed from 1. Each request is an ASCII DRS command framed with STX and ended with CR
 * and LF. The reply's comma-separated fields are read in pairs of hex words, each pair forming one
 * single-precision value. Properties expose keys 1 to 5 under fixed names. A bad reply is raised
 * as an exception, which the polling loop only logs.
 */
namespace VALRAFEN.Module
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    public class GR200 : ComPort
    {
        /// <summary>
        /// Entries 1 to 12 exist from construction and are never removed, so these getters find
        /// their key even before the first reply.
        /// </summary>
        public float MainCDAPressure
        {
            get
            {
                return this._measuredValues[1];
            }
        }
        public float MainVacuumPressure
        {
            get
            {
                return this._measuredValues[2];
            }
        }
        public float N2PTPressure
        {
            get
            {
                return this._measuredValues[3];
            }
        }
        public float MainCDAFlow
        {
            get
            {
                return this._measuredValues[4];
            }
        }
        public float ChamberVacuumPressure
        {
            get
            {
                return this._measuredValues[5];
            }
        }
        private char STX = Convert.ToChar(2);
        private char EXT = '\n';
        /// <summary>
        /// Reading index to value; slots start at 0 and are overwritten in reply order by
        /// ReadMeasuredValue.
        /// </summary>
        private Dictionary<int, float> _measuredValues;
        private Equipment _equipment;

        private System.Threading.Thread t_statusUpdate;

        public GR200(Equipment equipment) : base("COM1")
        {
            this.serialPort.PortName = "COM7";
            this.serialPort.BaudRate = 57600;
            this.serialPort.Parity = Parity.None;
            this.serialPort.DataBits = 7;
            this.serialPort.StopBits = StopBits.One;
            this.serialPort.Handshake = Handshake.RequestToSend;

            this.Terminator = "\r\n";

            this._measuredValues = new Dictionary<int, float>();
            for (int i = 1; i <= 12; i++)
            {
                this._measuredValues.Add(i, 0);
            }

            this._equipment = equipment;

            this.t_statusUpdate = new System.Threading.Thread(statusUpdate);
            this.t_statusUpdate.Start();
        }

        public void statusUpdate()
        {
            while (!this._equipment.IsDisposed)
            {
                try
                {
                    System.Threading.Thread.Sleep(100);
                    if (this.IsOpen)
                    {
                        // Only channel 1 is polled.
                        this.ReadMeasuredValue(1);
                    }
                    else
                    {
                        if (this._equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == AlarmCode.AL_0058_GR200_DISCONNECTED))
                        {
                            continue;
                        }
                        if (this.Open() == false)
                        {
                            this._equipment.alarmManager.Occur(AlarmCode.AL_0058_GR200_DISCONNECTED);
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
        /// Formats channel and count with two digits and register with four: (1, 24, 16) gives
        /// "01DRS,24,0016".
        /// </summary>
        private string GetCommand(int channel, int bitsCount, int registerNumber)
        {
            return string.Format("{0:D2}DRS,{1:D2},{2:D4}", channel, bitsCount, registerNumber);
        }

        public void ReadMeasuredValue(int channel)
        {
            string command = this.GetCommand(channel, 24, 16);
            string receivedData = string.Empty;
            // A reply without a leading STX leaves the values untouched and raises nothing.
            if (this.WriteRead(command, out receivedData))
            {
                string[] tmpArray = receivedData.Split(',');
                int tmpIdx = 1;
                // Field 0 must carry the echoed DRS and no NG. Field 1 is skipped, and data starts
                // at field 2.
                if (tmpArray[0].Contains("NG") == false && tmpArray[0].Contains("DRS"))
                {
                    for (int i = 2; i < tmpArray.Length; i += 2)
                    {
                        // Two hex fields are joined and parsed as a 64-bit integer. BitConverter
                        // gives its bytes in machine order, and ToSingle reads the first four,
                        // which on a little-endian machine are the low 32 bits. "3F80" + "0000"
                        // becomes 0x3F800000, read as 1.0. An odd number of data fields makes i +
                        // 1 run past the array and throw.
                        float value = BitConverter.ToSingle(BitConverter.GetBytes(Convert.ToInt64(tmpArray[i] + tmpArray[i + 1], 16)), 0);
                        if (this._measuredValues.ContainsKey(tmpIdx))
                        {
                            this._measuredValues[tmpIdx] = value;
                        }
                        else
                        {
                            // Pairs beyond the twelfth add new keys instead of being dropped.
                            this._measuredValues.Add(tmpIdx, value);
                        }
                        tmpIdx++;
                    }
                }
                else
                {
                    if (tmpArray[0].Contains("NG"))
                        throw new Exception(string.Format("Command NG, Address : {0}, Command : DRS , Recv Data =", channel));
                    else
                        throw new Exception(string.Format("Error, Address : {0}, Command : DRS , Recv Data =", channel));
                }
            }
        }
        public bool WriteRead(string command, out string receivedData)
        {
            // Sends STX, the command, CR and then EXT, which here is LF.
            string receive = this.WriteRead(string.Format("{0}{1}\r{2}", this.STX, command, this.EXT));
            if (receive.StartsWith(string.Format("{0}", this.STX)))
            {
                // STX is replaced with a space rather than removed, so field 0 starts with a
                // space; the Contains checks in ReadMeasuredValue still match.
                receivedData = receive.Replace(this.STX, ' ').Replace("\r\n", "");
                return true;
            }
            else
            {
                receivedData = string.Empty;
                return false;
            }
        }
    }
}
