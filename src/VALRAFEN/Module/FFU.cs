/*
 * Talks to a fan filter unit controller over COM8 using binary frames made of STX, mode bytes,
 * controller IDs, optional data, a one-byte additive checksum and EXT. A polling thread reopens
 * the port when it is closed, raising a disconnect alarm on failure. When the port is open, it
 * calls ReadFFUStatus for every address in FFU_Status every 50 ms. WritemmAqSV turns a set value
 * into a high/low byte pair, sends it and treats a 0xB9 byte anywhere in the reply as acceptance.
 */
namespace VALRAFEN.Module
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;

    public class FFU : ComPort
    {
        /// <summary>
        /// Status objects keyed by LCU address. Only address 1 is added, so the polling loop visits
        /// one address, and WritemmAqSV requires that entry.
        /// </summary>
        public Dictionary<int, FFUStatus> FFU_Status { get; }
        private Equipment _equipment;
        private Thread t_statusUpdate;
        public readonly byte STX = 0x02;
        public readonly byte MODE_Read = 0x8A;
        public readonly byte MODE_Control = 0x89;
        public readonly byte MODE2 = 0x9F;
        /// <summary>
        /// ID bytes with the high bit set. WritemmAqSV sends the Start_LCU_ID and End_LCU_ID
        /// fields, both 0x81, which is address 1 with 0x80 set.
        /// </summary>
        public byte MCUL_ID = 0x81;
        public readonly byte DPU_ID = 0x9F;
        public byte Start_LCU_ID = 0x81;
        public byte End_LCU_ID = 0x81;
        public readonly byte EXT = 0x03;
        public FFU(Equipment equipment) : base("COM1")
        {
            this.serialPort.PortName = "COM8";
            this.serialPort.BaudRate = 9600;
            this.serialPort.Parity = Parity.None;
            this.serialPort.DataBits = 8;
            this.serialPort.StopBits = StopBits.One;
            this.serialPort.Encoding = Encoding.Latin1; // ACK 0xB9 수신 (ASCII 는 0x80 이상을 '?' 로 바꾼다)

            this.Terminator = null;
            this.FFU_Status = new Dictionary<int, FFUStatus>();
            this.FFU_Status.Add(1, new FFUStatus(1));

            this._equipment = equipment;

            this.t_statusUpdate = new Thread(statusUpdate);
            this.t_statusUpdate.Start();
        }

        //201608182219 - FFU 제어기기 상태 Update 없도록...
        public void statusUpdate()
        {
            while (!this._equipment.IsDisposed)
            {
                try
                {
                    Thread.Sleep(50);
                    if (this.IsOpen)
                    {
                        //201608222241 : 특정 제어기기 상태 요청 없도록...
                        foreach (int address in this.FFU_Status.Keys)
                        {
                            this.ReadFFUStatus(address);
                        }
                    }
                    else
                    {
                        // As with the other devices, reopening waits until the disconnect alarm is
                        // no longer listed.
                        if (this._equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == AlarmCode.AL_0055_FFU_DISCONNECTED))
                        {
                            continue;
                        }
                        if (this.Open() == false)
                        {
                            this._equipment.alarmManager.Occur(AlarmCode.AL_0055_FFU_DISCONNECTED);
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

        //201608222241 : 특정 제어기기 상태 요청 없도록...
        public bool ReadFFUStatus(int address)
        {
            try
            {
                // Addresses that are not keys of FFU_Status are rejected with false.
                if (!this.FFU_Status.ContainsKey(address))
                    return false;

                // These locals hide the fields of the same name; address 1 gives 0x81.
                byte Start_LCU_ID = (byte)(address | 0x80);
                byte End_LCU_ID = (byte)(address | 0x80);
                List<byte> datas = new List<byte>();
                datas.Clear();
                datas.Add(this.MODE_Control);
                datas.Add(this.MODE2);
                datas.Add(this.MCUL_ID);
                datas.Add(this.DPU_ID);
                datas.Add(Start_LCU_ID);
                datas.Add(End_LCU_ID);
                // The checksum covers the bytes from MODE_Control through the last ID, because STX
                // is inserted in front and EXT appended only afterwards.
                datas.Add(this.GetCheckSum(datas.ToArray()));

                datas.Insert(0, this.STX);
                datas.Add(this.EXT);
                return true;
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                return false;
            }
        }
        public bool WritemmAqSV(double mmAq)
        {
            // Scaled by 100 and then truncated toward zero by the int cast: 12.5 becomes 1250, hex
            // "4e2".
            mmAq = mmAq * 100;
            try
            {
                if (!this.FFU_Status.ContainsKey(1))
                    return false;

                int tmp = (int)mmAq;
                string strmmAq = tmp.ToString("x");
                byte mmAqHSV;
                byte mmAqLSV;
                // More than four hex digits (65536 and up, i.e. 655.36 or more) is refused. A
                // negative value prints as eight hex digits and is refused too. Three digits split
                // into one high and two low: "4e2" gives high 0x04 and low 0xE2. Two or fewer
                // digits give high 0 and the whole value as low.
                if (strmmAq.Length > 4)
                    return false;
                else if (strmmAq.Length == 4)
                {
                    mmAqHSV = Convert.ToByte(strmmAq.Substring(0, 2), 16);
                    mmAqLSV = Convert.ToByte(strmmAq.Substring(2, 2), 16);
                }
                else if (strmmAq.Length == 3)
                {
                    mmAqHSV = Convert.ToByte(strmmAq.Substring(0, 1), 16);
                    mmAqLSV = Convert.ToByte(strmmAq.Substring(1, 2), 16);
                }
                else
                {
                    mmAqHSV = 0x00;
                    mmAqLSV = Convert.ToByte(strmmAq, 16);
                }

                List<byte> datas = new List<byte>();

                datas.Clear();
                datas.Add(this.MODE_Control);
                datas.Add(this.MODE2);
                datas.Add(this.MCUL_ID);
                datas.Add(this.DPU_ID);
                datas.Add(this.Start_LCU_ID);
                datas.Add(this.End_LCU_ID);
                // The low/high pair is placed three times in a row in the frame body.
                datas.Add(mmAqLSV);
                datas.Add(mmAqHSV);
                datas.Add(mmAqLSV);
                datas.Add(mmAqHSV);
                datas.Add(mmAqLSV);
                datas.Add(mmAqHSV);
                datas.Add(this.GetCheckSum(datas.ToArray()));

                datas.Insert(0, this.STX);
                datas.Add(this.EXT);

                string receivedData;
                if (this.WriteRead(datas.ToArray(), out receivedData))
                {

                    var tmp_char = Encoding.Default.GetBytes(receivedData);
                    // Each received char is cast to a byte. With Latin1, a 0xB9 byte in the reply
                    // arrives as char 0xB9 and is matched here.
                    foreach (byte receivedDatachar in receivedData)
                    {
                        if (receivedDatachar == 0xB9) 
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Returns the last two hex digits of the byte sum, which is the sum modulo 256. For the
        /// body 89 9F 81 9F 81 81, the sum is 842 = 0x34A, giving 0x4A. A sum below 16 prints as a
        /// single digit, and Substring then throws.
        /// </summary>
        public byte GetCheckSum(byte[] datas)
        {
            int sum10 = 0;
            foreach (byte one in datas)
            {
                sum10 += one;
            }
            string sum16_16 = sum10.ToString("x");
            sum16_16 = sum16_16.Substring(sum16_16.Length-2, 2);
            return Convert.ToByte(sum16_16, 16);
        }
        /// <summary>
        /// Text variant: appends CR, expects the reply to start with the command's first
        /// space-separated word and returns the rest with "\n\r" removed.
        /// </summary>
        public bool WriteRead(string command, out string receivedData)
        {
            string receive = this.WriteRead(command + "\r");
            if (receive.StartsWith(command.Split(' ')[0]))
            {
                receivedData = receive.Remove(0, command.Split(' ')[0].Length).Replace("\n\r", "");
                return true;
            }
            else
            {
                receivedData = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// Byte variant: always returns true and passes on whatever the base returned, so callers
        /// judge the reply themselves, as WritemmAqSV does by looking for 0xB9.
        /// </summary>
        public bool WriteRead(byte[] command, out string receivedData)
        {
            receivedData = this.WriteRead(command);
            return true;
        }
    }
}
