/*
 * Drives a laser controller over a serial line using a hex-text framing protocol, polls its state
 * into one PiLaserStatus object, and raises equipment alarms from the fault bits it reports. The
 * constructor configures the port and starts a thread that, every 10 ms, either reopens a closed
 * port or advances an enumerator that runs one read of a fixed 38-step sequence. Every read and
 * write goes through ReadData or WriteData, which share a lock and keep at least 100 ms between
 * the end of one transaction and the start of the next. Frames are ASCII hex: direction byte,
 * payload length, address code, command code, payload and a 16-bit byte-sum checksum, ended by a
 * carriage return. Write methods scale and clamp engineering values into big-endian integers, and
 * some raise an alarm and send nothing when the polled status forbids the change.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Threading;
using log4net;

namespace VALRAFEN.Module
{
    /// <summary>
    /// Builds on ComPort's serialPort, Terminator, IsOpen, Open, Write and WriteRead. The class
    /// owns a polling thread for its whole life, and that thread stops only when the equipment
    /// reports it is disposed.
    /// </summary>
    public class PiLaser : ComPort
    {

        #region - [ READ / WRITE ]
        /// <summary>
        /// Each value is the command byte placed at position 3 of a read request. ReadData also
        /// accepts a reply only when the reply's byte 3 equals one of these values. Settings that
        /// can be written as well share their code with WriteCommand; SetCurrent, for example, is
        /// 0x11 in both.
        /// </summary>
        public enum ReadCommand
        {
            EnableShutter = 0x04,
            ReadSoftFaults = 0x0C,
            ReadBoardFaults = 0x0D,
            /// <summary>
            /// The reply carries five status bytes, which ReadStatus decodes in this order: system
            /// status, system faults, general alarms, temperature-control faults and system state.
            /// </summary>
            ReadStatus = 0x0F,
            EnableLDD = 0x10,
            SetCurrent = 0x11,
            ReadActualCurrent = 0x12,
            ReadDiodeVoltage = 0x13,
            MaxCurrent = 0x14,
            LDDHours = 0x15,
            PRF = 0x21,
            PRFSource = 0x23,
            GateSource = 0x24,
            PECSource = 0x25,
            FPKEnable = 0x27,
            FPKRampTime = 0x28,
            FPKRampRate = 0x29,
            LPKEnable = 0x2B,
            LPKRampTime = 0x2C,
            LPKRampRate = 0x2D,
            TemperatureSetPoint = 0x31,
            ActualTemperature = 0x32,
            DutyControl = 0x53,
            DutyControlWidth = 0x54,
            PECLevel = 0x55,
            BurstStatus = 0x56,
            BurstCount = 0x57,
            BurstRate = 0x58,
            BurstCycles = 0x59,
            BurstFiringMode = 0x67,
            BurstTriggerSource = 0x68,
            DutyControlMode = 0x69,
            PowerMonitorReading = 0x71,
            FlowReading = 0x74,
            HumidityReading = 0x76,
            /// <summary>
            /// The reply carries at least twelve bytes, which ReadNetworkAddress reads as three
            /// groups of four.
            /// </summary>
            NetworkAddress = 0x98
        }

        /// <summary>
        /// Command byte for write frames built by WriteData. SystemReset has no read counterpart
        /// and is sent with no payload, so its length byte is 00.
        /// </summary>
        public enum WriteCommand
        {
            EnableShutter = 0x04,
            SystemReset = 0x07,
            EnableLDD = 0x10,
            SetCurrent = 0x11,
            MaxCurrent = 0x14,
            PRF = 0x21,
            PRFSource = 0x23,
            GateSource = 0x24,
            PECSource = 0x25,
            FPKEnable = 0x27,
            FPKRampTime = 0x28,
            FPKRampRate = 0x29,
            LPKEnable = 0x2B,
            LPKRampTime = 0x2C,
            LPKRampRate = 0x2D,
            TemperatureSetPoint = 0x31,
            DutyControl = 0x53,
            DutyControlWidth = 0x54,
            PECLevel = 0x55,
            BurstStatus = 0x56,
            BurstCount = 0x57,
            BurstRate = 0x58,
            BurstCycles = 0x59,
            BurstFiringMode = 0x67,
            BurstTriggerSource = 0x68,
            DutyControlMode = 0x69
        }
        #endregion

        #region - [ MODEL ]
        /// <summary>
        /// Position in the current PiLaserReads pass. It is null until the polling thread's first
        /// tick and is replaced with a fresh enumerator whenever a pass finishes.
        /// </summary>
        private IEnumerator _piLaserReadCommands;
        /// <summary>
        /// The single status object that every Read method updates in place from the polling
        /// thread. Write guards consult it, so their checks reflect the last successful poll rather
        /// than a fresh query.
        /// </summary>
        private PiLaserStatus _currentPiLaserStatus;
        public PiLaserStatus CurrentPiLaserStatus
        {
            get { return _currentPiLaserStatus; }
            private set { _currentPiLaserStatus = value; }
        }
        #endregion

        #region - [ PERSENTRE ]
        /// <summary>
        /// Owner whose IsDisposed flag ends the polling loop and whose alarmManager receives every
        /// alarm raised here.
        /// </summary>
        private Equipment _equipment;
        // Laser Log Manager
        private ILog _piLaserLogger = LogManager.GetLogger("PiLaser");
        /// <summary>
        /// Time the last serial transaction finished, whether it succeeded or not. ReadData and
        /// WriteData wait until 100 ms have passed since this time before sending. Because it
        /// starts at construction time, the first transaction also waits.
        /// </summary>
        private DateTime checkDate = DateTime.Now;

        #endregion

        #region    - [ CONSTRUCTOR ]
        /// <summary>
        /// Runs statusUpdate for the object's lifetime and is started as the constructor's last
        /// step.
        /// </summary>
        readonly Thread t_statusUpdate;
        /// <summary>
        /// Monitor for Wait/Pulse and the guard around _isLock. _isLock is true while a thread is
        /// inside a transaction; other callers wait on the monitor until it clears.
        /// </summary>
        object _lockObject;
        bool _isLock;
        /// <summary>
        /// The name passed to the base is replaced with "COM12" before the thread ever calls Open.
        /// The port is set to 115200 baud, 8 data bits, no parity and one stop bit, with replies
        /// ending at a carriage return.
        /// </summary>
        public PiLaser(Equipment equipment) : base("COM1")
        {
            serialPort.PortName = "COM12";
            serialPort.BaudRate = 115200;
            serialPort.Parity = Parity.None;
            serialPort.DataBits = 8;
            serialPort.StopBits = StopBits.One;
            // Reply terminator. ReadData also strips carriage returns from the reply text before
            // decoding its hex.
            Terminator = "\r";

            _equipment = equipment;
            _lockObject = new object();
            _currentPiLaserStatus = new PiLaserStatus();
            // Started last so that _lockObject and _currentPiLaserStatus already exist when the
            // thread makes its first read.
            t_statusUpdate = new Thread(statusUpdate);
            t_statusUpdate.Start();
        }
        #endregion

        #region    - [ STATUS UPDATE ]

        /// <summary>
        /// Poll loop in which each tick performs at most one device transaction. With the port
        /// open, it advances the enumerator one step, which runs one Read method. When the pass is
        /// exhausted or not yet started, it creates a new one instead, so that tick performs no
        /// read. With the port closed, it tries Open and retries on the next tick if that fails.
        /// </summary>
        public void statusUpdate()
        {
            while (!_equipment.IsDisposed)
            {
                try
                {
                    // Keeps the loop from spinning when the port stays closed or a read fails at
                    // once. The real spacing between transactions is the 100 ms gap enforced
                    // inside ReadData and WriteData.
                    Thread.Sleep(10);

                    // Connect
                    if (IsOpen)
                    {
                        
                        // The short-circuit matters: with a null enumerator MoveNext is not
                        // called, so the first tick only creates the sequence. The bool each read
                        // yields is never inspected, so a failed read simply moves on to the next
                        // step.
                        if (_piLaserReadCommands == null || _piLaserReadCommands.MoveNext() == false)
                        {
                            _piLaserReadCommands = PiLaserReads();
                        }
                    }
                    // Reconnect
                    else
                    {
                        // A successful open means the next tick starts or resumes polling; a
                        // failed one skips straight to the next tick.
                        if (!Open())
                        {
                            continue;
                        }
                    }                    
                }
                catch (Exception ex)
                {
                    // An exception from a read or from Open is logged by its stack trace and the
                    // loop keeps running, so a single failure does not end polling.
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Raises one alarm for each soft-fault flag set by the latest ReadSoftFaults. It runs
        /// after every successful ReadSoftFaults, so a flag that stays set calls Occur again on
        /// each poll pass. What repeated Occur calls do is up to alarmManager.
        /// </summary>
        private void CheckSoftFaults()
        {
            if (CurrentPiLaserStatus.CurrentSoftFaults.HfSync)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0100_LASER_SOFT_FAULT_HFSYNC);
            }

            if (CurrentPiLaserStatus.CurrentSoftFaults.LddInterlock)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0101_LASER_SOFT_FAULT_LDD_INTERLOCK);
            }

            if (CurrentPiLaserStatus.CurrentSoftFaults.ShutterInterlock)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0102_LASER_SOFT_FAULT_SHUTTER_INTERLOCK);
            }

            if (CurrentPiLaserStatus.CurrentSoftFaults.LowExtFrequency)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0103_LASER_SOFT_FAULT_LOW_EXT_FREQUENCY);
            }
        }

        /// <summary>
        /// Maps the eight board-fault flags decoded by ChangeBoardFaults onto alarms 0104 to 0111,
        /// in the order they are tested. It runs after each successful ReadBoardFaults.
        /// </summary>
        private void CheckBoardFaults()
        {
            if (CurrentPiLaserStatus.CurrentBoardFaults.Main)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0104_LASER_BOARD_FAULT_MAIN);
            }

            if (CurrentPiLaserStatus.CurrentBoardFaults.Common)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0105_LASER_BOARD_FAULT_COMMON);
            }

            if (CurrentPiLaserStatus.CurrentBoardFaults.Temperature)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0106_LASER_BOARD_FAULT_TEMPERATURE);
            }

            if (CurrentPiLaserStatus.CurrentBoardFaults.Sensor)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0107_LASER_BOARD_FAULT_SENSOR);
            }

            if (CurrentPiLaserStatus.CurrentBoardFaults.PowerMonitor)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0108_LASER_BOARD_FAULT_POWER_MONITOR);
            }

            if (CurrentPiLaserStatus.CurrentBoardFaults.Pulse)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0109_LASER_BOARD_FAULT_PULSE);
            }

            if (CurrentPiLaserStatus.CurrentBoardFaults.Ldd)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0110_LASER_BOARD_FAULT_LDD);
            }

            if (CurrentPiLaserStatus.CurrentBoardFaults.Motor)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0111_LASER_BOARD_FAULT_MOTOR);
            }
        }

        /// <summary>
        /// System-fault flags come from byte 1 of the ReadStatus payload and raise alarms 0112 to
        /// 0115.
        /// </summary>
        private void CheckSystemFaults()
        {
            if (CurrentPiLaserStatus.CurrentSystemFaults.Memory)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0112_LASER_SYSTEM_FAULT_MEMORY);
            }

            if (CurrentPiLaserStatus.CurrentSystemFaults.SdCard)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0113_LASER_SYSTEM_FAULT_SDCARD);
            }

            if (CurrentPiLaserStatus.CurrentSystemFaults.BoardCommunication)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0114_LASER_SYSTEM_FAULT_BOARD_COMMUNICATION);
            }

            if (CurrentPiLaserStatus.CurrentSystemFaults.BoardState)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0115_LASER_SYSTEM_FAULT_BOARD_STATE);
            }
        }

        /// <summary>
        /// General-alarm flags come from byte 2 of the ReadStatus payload; seven flags map onto
        /// alarms 0116 to 0122.
        /// </summary>
        private void CheckGeneralAlarms()
        {
            if (CurrentPiLaserStatus.CurrentGeneralAlarms.Ldd1)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0116_LASER_GENERAL_ALARM_LDD1);
            }

            if (CurrentPiLaserStatus.CurrentGeneralAlarms.Ldd2)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0117_LASER_GENERAL_ALARM_LDD2);
            }

            if (CurrentPiLaserStatus.CurrentGeneralAlarms.Qsw)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0118_LASER_GENERAL_ALARM_QSW);
            }

            if (CurrentPiLaserStatus.CurrentGeneralAlarms.Flow)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0119_LASER_GENERAL_ALARM_FLOW);
            }

            if (CurrentPiLaserStatus.CurrentGeneralAlarms.Wet)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0120_LASER_GENERAL_ALARM_WET);
            }

            if (CurrentPiLaserStatus.CurrentGeneralAlarms.Humidity)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0121_LASER_GENERAL_ALARM_HUMIDITY);
            }

            if (CurrentPiLaserStatus.CurrentGeneralAlarms.HfSync)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0122_LASER_GENERAL_ALARM_HFSYNC);
            }
        }

        /// <summary>
        /// Temperature-control flags 0 to 7 come from byte 3 of the ReadStatus payload and map
        /// one-to-one onto alarms 0123 to 0130.
        /// </summary>
        private void CheckTemperatureFaults()
        {
            if (CurrentPiLaserStatus.CurrentTemperatureControlFaults.TemperatureControlFault0)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0123_LASER_TEMPERATURE_FAULT_0);
            }

            if (CurrentPiLaserStatus.CurrentTemperatureControlFaults.TemperatureControlFault1)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0124_LASER_TEMPERATURE_FAULT_1);
            }

            if (CurrentPiLaserStatus.CurrentTemperatureControlFaults.TemperatureControlFault2)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0125_LASER_TEMPERATURE_FAULT_2);
            }

            if (CurrentPiLaserStatus.CurrentTemperatureControlFaults.TemperatureControlFault3)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0126_LASER_TEMPERATURE_FAULT_3);
            }

            if (CurrentPiLaserStatus.CurrentTemperatureControlFaults.TemperatureControlFault4)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0127_LASER_TEMPERATURE_FAULT_4);
            }

            if (CurrentPiLaserStatus.CurrentTemperatureControlFaults.TemperatureControlFault5)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0128_LASER_TEMPERATURE_FAULT_5);
            }

            if (CurrentPiLaserStatus.CurrentTemperatureControlFaults.TemperatureControlFault6)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0129_LASER_TEMPERATURE_FAULT_6);
            }

            if (CurrentPiLaserStatus.CurrentTemperatureControlFaults.TemperatureControlFault7)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0130_LASER_TEMPERATURE_FAULT_7);
            }
        }

        /// <summary>
        /// Summary soft and hard fault flags come from byte 4 of the ReadStatus payload. They are
        /// checked independently of the detailed flags handled by the other Check methods.
        /// </summary>
        private void CheckSystemStateFaults()
        {
            if (CurrentPiLaserStatus.CurrentSystemState.SoftFault)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0131_LASER_SOFT_FAULT);
            }

            if (CurrentPiLaserStatus.CurrentSystemState.HardFault)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0132_LASER_HARD_FAULT);
            }
        }

        #endregion

        #region    - [ WRITE COMMAND METHOD ]
        /// <summary>
        /// The guard applies only to turning the shutter off while status says it is on. If the
        /// last polled set current is above zero, it raises AL_0080 and returns false without
        /// sending. Enabling, or disabling a shutter already reported off, always sends. For
        /// example, enabling produces bytes 00 01 00 04 01 with checksum 00 06, sent as
        /// "00010004010006" plus a carriage return.
        /// </summary>
        public bool WriteEnableShutter(bool enable)
        {
            // The status here belongs to the equipment's piLaser instance. Its EnableShutter and
            // SetCurrent fields are refreshed once per poll pass, so they can be up to one pass
            // old.
            if (_equipment.piLaser.CurrentPiLaserStatus.EnableShutter && !enable)
            {
                if (_equipment.piLaser.CurrentPiLaserStatus.SetCurrent > 0)
                {
                    _equipment.alarmManager.Occur(AlarmCode.AL_0080_SET_CURRENT_IS_NOT_ZERO);
                    return false;
                }
            }

            byte[] data = new byte[1];
            if (enable)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.EnableShutter, data);
        }

        /// <summary>
        /// Sends command 0x07 with no payload, so the frame is 00 00 00 07 with checksum 00 07.
        /// </summary>
        public bool WriteSystemReset()
        {
            return WriteData(WriteCommand.SystemReset);
        }

        /// <summary>
        /// Same guard as WriteEnableShutter but keyed on the polled EnableLdd flag. Disabling the
        /// driver while set current is above zero raises AL_0080 and sends nothing.
        /// </summary>
        public bool WriteEnableLdd(bool enable)
        {
            if (_equipment.piLaser.CurrentPiLaserStatus.EnableLdd && !enable)
            {
                if (_equipment.piLaser.CurrentPiLaserStatus.SetCurrent > 0)
                {
                    _equipment.alarmManager.Occur(AlarmCode.AL_0080_SET_CURRENT_IS_NOT_ZERO);
                    return false;
                }
            }
            byte[] data = new byte[1];
            if (enable)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.EnableLDD, data);
        }

        /// <summary>
        /// Requires both the LDD-on and shutter-enabled bits from the last ReadStatus. The LDD
        /// check comes first, so with both off only AL_0078 is raised. The value goes out as
        /// hundredths of an ampere in two big-endian bytes.
        /// </summary>
        public bool WriteSetCurrent(double ampere)
        {
            if (!CurrentPiLaserStatus.CurrentSystemStatus.LddOn)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0078_LDD_IS_NOT_ON);
                return false;
            }
            else if (!CurrentPiLaserStatus.CurrentSystemStatus.ShutterEnabled)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0079_SHUTTER_IS_NOT_OPEN);
                return false;
            }

            // Example: 12.34 A becomes 1234, which is 0x04D2 and is sent as bytes 04 D2. Values
            // above 100 A clamp to 10000 and negatives to 0, keeping the result inside ushort
            // range before Parse.
            ampere = ampere * 100;

            if (ampere > 10000) ampere = 10000;
            else if (ampere < 0) ampere = 0;

            // The F0 format rounds to the nearest whole count, so 12.346 A becomes 1234.6 and is
            // sent as 1235.
            ushort setValue = ushort.Parse(ampere.ToString("F0"));
            byte[] data = BitConverter.GetBytes(setValue);
            // BitConverter gives the low byte first on little-endian hosts, and reversing puts the
            // high byte first. Every multi-byte field in this class is sent and read in that
            // big-endian order.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.SetCurrent, data);
        }

        /// <summary>
        /// Same scaling, clamp and byte order as WriteSetCurrent, but with no LDD or shutter
        /// precondition.
        /// </summary>
        public bool WriteMaxCurrent(double ampere)
        {
            ampere *= 100;
            if (ampere > 10000) ampere = 10000;
            else if (ampere < 0) ampere = 0;
            ushort setValue = ushort.Parse(ampere.ToString("F0"));
            byte[] data = BitConverter.GetBytes(setValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.MaxCurrent, data);
        }

        /// <summary>
        /// The frequency goes out unscaled as a 24-bit big-endian integer. Clamping to 1,000,000
        /// (0x0F4240) keeps it within three bytes, so dropping the top byte loses nothing.
        /// </summary>
        public bool WritePrf(int pulseRepetitionFrequency)
        {
            if (pulseRepetitionFrequency > 1000000) pulseRepetitionFrequency = 1000000;
            else if (pulseRepetitionFrequency < 0) pulseRepetitionFrequency = 0;

            byte[] data = new byte[3];
            byte[] temp = BitConverter.GetBytes(pulseRepetitionFrequency);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(temp);

            // After reversal temp[0] is the most significant byte, which is 0 after the clamp.
            // Example: 50000 is 0x0000C350 and is sent as 00 C3 50.
            data[0] = temp[1];
            data[1] = temp[2];
            data[2] = temp[3];

            return WriteData(WriteCommand.PRF, data);
        }

        /// <summary>
        /// EXT is sent as 1 and any other SourcesType as 0. ReadPRFSource maps 1 back to EXT and
        /// anything else to INT.
        /// </summary>
        public bool WritePrfSource(SourcesType source)
        {
            byte[] data = new byte[1];

            if (source == SourcesType.EXT)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.PRFSource, data);
        }

        /// <summary>
        /// Same EXT-is-1 encoding as WritePrfSource, for the gate source.
        /// </summary>
        public bool WriteGateSource(SourcesType source)
        {
            byte[] data = new byte[1];

            if (source == SourcesType.EXT)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.GateSource, data);
        }

        /// <summary>
        /// Same EXT-is-1 encoding as WritePrfSource, for the PEC source.
        /// </summary>
        public bool WritePecSource(SourcesType source)
        {
            byte[] data = new byte[1];

            if (source == SourcesType.EXT)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.PECSource, data);
        }

        /// <summary>
        /// One-byte flag. ReadFPKEnable treats only the value 1 as enabled.
        /// </summary>
        public bool WriteFpkEnable(bool enable)
        {
            byte[] data = new byte[1];

            if (enable)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.FPKEnable, data);
        }

        /// <summary>
        /// The input is scaled by 0.1, truncated toward zero by the int cast, then clamped to
        /// ushort range. Example: 125 is sent as 12, and ReadFpkRampTime multiplies by 10, so it
        /// reads back as 120.
        /// </summary>
        public bool WriteFpkRampTime(int rampTime)
        {
            rampTime = (int)(rampTime * 0.1); // ms -> 100us단위

            if (rampTime > 65535) rampTime = 65535;
            else if (rampTime < 0) rampTime = 0;

            ushort setValue = ushort.Parse(rampTime.ToString("F0"));
            byte[] data = BitConverter.GetBytes(setValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.FPKRampTime, data);
        }

        /// <summary>
        /// Divides by 100 with truncation: 12345 is sent as 123, which ReadFpkRampRate reports back
        /// as 12300.
        /// </summary>
        public bool WriteFpkRampRate(int rampRate)
        {
            rampRate = (int)(rampRate * 0.01);

            if (rampRate > 65535) rampRate = 65535;
            else if (rampRate < 0) rampRate = 0;

            ushort setValue = ushort.Parse(rampRate.ToString("F0"));
            byte[] data = BitConverter.GetBytes(setValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.FPKRampRate, data);
        }

        /// <summary>
        /// One-byte flag. ReadLpkEnable treats only the value 1 as enabled.
        /// </summary>
        public bool WriteLpkEnable(bool enable)
        {
            byte[] data = new byte[1];

            if (enable)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.LPKEnable, data);
        }

        /// <summary>
        /// Takes a double scaled by the float literal 0.1f. Without an int cast, F0 rounds to the
        /// nearest value instead of truncating as WriteFpkRampTime does. Example: 126 becomes 12.6
        /// and is sent as 13, which reads back as 130.
        /// </summary>
        public bool WriteLpkRampTime(double rampTime)
        {
            // 소자측 요청
            rampTime *= 0.1f; // ms -> 100us단위

            if (rampTime > 65535) rampTime = 65535;
            else if (rampTime < 0) rampTime = 0;

            ushort setValue = ushort.Parse(rampTime.ToString("F0"));
            byte[] data = BitConverter.GetBytes(setValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.LPKRampTime, data);
        }

        /// <summary>
        /// Same truncating divide by 100 and clamp as WriteFpkRampRate.
        /// </summary>
        public bool WriteLpkRampRate(int rampRate)
        {
            rampRate = (int)(rampRate * 0.01);
            if (rampRate > 65535) rampRate = 65535;
            else if (rampRate < 0) rampRate = 0;

            ushort setValue = ushort.Parse(rampRate.ToString("F0"));
            byte[] data = BitConverter.GetBytes(setValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.LPKRampRate, data);
        }

        /// <summary>
        /// The temperature goes out in hundredths, clamped to 0 to 16000 (0 to 160.00). The point
        /// type is sent as the frame's address code to select which set point changes. Example:
        /// 45.5 becomes 4550, sent as bytes 11 C6.
        /// </summary>
        public bool WriteTemperatureSetPoint(TemperaturePointType temperaturePoint, double temperature)
        {
            temperature = temperature * 100;
            if (temperature > 16000) temperature = 16000;
            else if (temperature < 0) temperature = 0;

            ushort setValue = ushort.Parse(temperature.ToString("F0"));
            byte[] data = BitConverter.GetBytes(setValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.TemperatureSetPoint, data, (int)temperaturePoint);
        }

        /// <summary>
        /// One-byte flag. ReadDutyControl treats only the value 1 as enabled.
        /// </summary>
        public bool WriteDutyControl(bool enable)
        {
            byte[] data = new byte[1];

            if (enable)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.DutyControl, data);
        }

        /// <summary>
        /// The width goes out in tenths as a 24-bit big-endian value, clamped to 0 to 16777215
        /// (2^24 minus 1). Example: 12.3 becomes 123, sent as 00 00 7B. ReadDutyControlWidth scales
        /// by 0.1 to return it.
        /// </summary>
        public bool WriteDutyControlWidth(double dutyControlWidth)
        {
            dutyControlWidth = dutyControlWidth * 10;
            if (dutyControlWidth > ((Math.Pow(2, 24)) - 1)) dutyControlWidth = (Math.Pow(2, 24)) - 1;
            else if (dutyControlWidth < 0) dutyControlWidth = 0;

            // After the clamp the largest possible value, 16777215, fits an int, so Parse cannot
            // overflow.
            int setValue = int.Parse(dutyControlWidth.ToString("F0"));
            byte[] data = new byte[3];
            byte[] temp = BitConverter.GetBytes(setValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(temp);

            data[0] = temp[1];
            data[1] = temp[2];
            data[2] = temp[3];

            return WriteData(WriteCommand.DutyControlWidth, data);
        }

        /// <summary>
        /// The level goes out in tenths, clamped to 0 to 1000 (0 to 100.0), as two big-endian
        /// bytes. ReadPecLevel scales back by 0.1.
        /// </summary>
        public bool WritePecLevel(double pulseEnergyControlLevel)
        {
            pulseEnergyControlLevel = pulseEnergyControlLevel * 10;
            if (pulseEnergyControlLevel > 1000) pulseEnergyControlLevel = 1000;
            else if (pulseEnergyControlLevel < 0) pulseEnergyControlLevel = 0;

            ushort setValue = ushort.Parse(pulseEnergyControlLevel.ToString("F0"));
            byte[] data = BitConverter.GetBytes(setValue);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.PECLevel, data);
        }

        /// <summary>
        /// One-byte flag. ReadBurstStatus treats only the value 1 as on.
        /// </summary>
        public bool WriteBurstStatus(bool burstStatus)
        {
            byte[] data = new byte[1];
            if (burstStatus)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.BurstStatus, data);
        }

        /// <summary>
        /// A zero count is raised to 1 so the device never receives zero. The value goes out as two
        /// big-endian bytes.
        /// </summary>
        public bool WriteBurstCount(ushort burstCount)
        {
            if (burstCount > 65535) burstCount = 65535;
            else if (burstCount < 1) burstCount = 1;

            byte[] data = BitConverter.GetBytes(burstCount);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.BurstCount, data);
        }

        /// <summary>
        /// A zero rate is raised to 1, then sent as two big-endian bytes.
        /// </summary>
        public bool WriteBurstRate(ushort burstRate)
        {
            if (burstRate > 65535) burstRate = 65535;
            else if (burstRate < 1) burstRate = 1;

            byte[] data = BitConverter.GetBytes(burstRate);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.BurstRate, data);
        }

        /// <summary>
        /// A zero cycle count is raised to 1, then sent as two big-endian bytes.
        /// </summary>
        public bool WriteBurstCycles(ushort burstCycles)
        {
            if (burstCycles > 65535) burstCycles = 65535;
            else if (burstCycles < 1) burstCycles = 1;

            byte[] data = BitConverter.GetBytes(burstCycles);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            return WriteData(WriteCommand.BurstCycles, data);
        }

        /// <summary>
        /// SingleShot is sent as 1 and any other mode as 0. ReadBurstFiringMode maps 1 back to
        /// SingleShot and anything else to Continuous.
        /// </summary>
        public bool WriteBurstFiringMode(BurstFiringModeType burstFiringMode)
        {
            byte[] data = new byte[1];

            if (burstFiringMode == BurstFiringModeType.SingleShot)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.BurstFiringMode, data);
        }

        /// <summary>
        /// Gate is sent as 1 and any other source as 0. Reading maps 0 and other values back to
        /// Command.
        /// </summary>
        public bool WriteBurstTriggerSource(BurstTriggerSourceType burstTriggerSource)
        {
            byte[] data = new byte[1];

            if (burstTriggerSource == BurstTriggerSourceType.Gate)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.BurstTriggerSource, data);
        }

        /// <summary>
        /// Track is sent as 1 and anything else as 0. Reading maps values other than 1 back to
        /// Fixed.
        /// </summary>
        public bool WriteDutyControlMode(DutyControlModeType dutyControlMode)
        {
            byte[] data = new byte[1];

            if (dutyControlMode == DutyControlModeType.Track)
                data[0] = 1;
            else
                data[0] = 0;

            return WriteData(WriteCommand.DutyControlMode, data);
        }
        #endregion

        #region    - [ READ COMMAND METHOD ]
        /// <summary>
        /// Every Read method shares one contract. When ReadData returns null (port closed, no
        /// reply, bad frame or exception), the method returns false and leaves the previous status
        /// value untouched.
        /// </summary>
        public bool ReadEnableShutter()
        {
            byte[] data = ReadData(ReadCommand.EnableShutter);
            if (data == null)
                return false;

            _currentPiLaserStatus.EnableShutter = data[0] == 1;
            return true;
        }

        /// <summary>
        /// The flags come from the second payload byte; the first byte is not decoded. Alarms are
        /// raised only after the status object is updated, so CheckSoftFaults sees the new flags.
        /// </summary>
        public bool ReadSoftFaults()
        {
            byte[] data = ReadData(ReadCommand.ReadSoftFaults);
            if (data == null)
                return false;

            _currentPiLaserStatus.ChangeSoftFaults(data[1]);

            CheckSoftFaults();
            return true;
        }

        /// <summary>
        /// As in ReadSoftFaults, the board-fault flags sit in payload byte 1, and CheckBoardFaults
        /// runs after the update.
        /// </summary>
        public bool ReadBoardFaults()
        {
            byte[] data = ReadData(ReadCommand.ReadBoardFaults);
            if (data == null)
                return false;

            _currentPiLaserStatus.ChangeBoardFaults(data[1]);

            CheckBoardFaults();
            return true;
        }

        /// <summary>
        /// Decodes all five payload bytes before running any check, so every Check method sees the
        /// same snapshot. Byte 0 holds the LDD-on and shutter-enabled bits that WriteSetCurrent
        /// requires. A payload shorter than five bytes throws here, and the exception reaches
        /// statusUpdate's handler.
        /// </summary>
        public bool ReadStatus()
        {
            byte[] data = ReadData(ReadCommand.ReadStatus);
            if (data == null)
                return false;

            _currentPiLaserStatus.ChangeSystemStatus(data[0]);
            _currentPiLaserStatus.ChangeSystemFaults(data[1]);
            _currentPiLaserStatus.ChangeGeneralAlarms(data[2]);
            _currentPiLaserStatus.ChangeTemperatureControlFaults(data[3]);
            _currentPiLaserStatus.ChangeSystemState(data[4]);

            CheckSystemFaults();
            CheckGeneralAlarms();
            CheckTemperatureFaults();
            CheckSystemStateFaults();
            return true;
        }

        /// <summary>
        /// Only a payload byte of 1 counts as enabled. WriteEnableLdd's guard relies on this flag.
        /// </summary>
        public bool ReadEnableLdd()
        {
            byte[] data = ReadData(ReadCommand.EnableLDD);
            if (data == null)
                return false;

            _currentPiLaserStatus.EnableLdd = data[0] == 1;
            return true;
        }

        /// <summary>
        /// Reversing the whole payload and reading Int16 at index 0 takes what were the last two
        /// received bytes, so this expects a two-byte payload. The value is signed hundredths:
        /// bytes 04 D2 give 1234, stored as 12.34.
        /// </summary>
        public bool ReadSetCurrent()
        {
            byte[] data = ReadData(ReadCommand.SetCurrent);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.SetCurrent = (BitConverter.ToInt16(data, 0)) * (float)0.01;
            return true;
        }

        /// <summary>
        /// Same two-byte signed hundredths decoding as ReadSetCurrent.
        /// </summary>
        public bool ReadActualCurrent()
        {
            byte[] data = ReadData(ReadCommand.ReadActualCurrent);

            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.ActualCurrent = (BitConverter.ToInt16(data, 0)) * (float)0.01;
            return true;
        }

        /// <summary>
        /// Same signed hundredths decoding, so a negative reading is possible: bytes FF 9C give
        /// minus 100, stored as minus 1.00.
        /// </summary>
        public bool ReadDiodeVoltage()
        {
            byte[] data = ReadData(ReadCommand.ReadDiodeVoltage);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.DiodeVoltage = (BitConverter.ToInt16(data, 0)) * (float)0.01;
            return true;
        }

        /// <summary>
        /// Same decoding as ReadSetCurrent, mirroring the scale used by WriteMaxCurrent.
        /// </summary>
        public bool ReadMaxCurrent()
        {
            byte[] data = ReadData(ReadCommand.MaxCurrent);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.MaxCurrent = (BitConverter.ToInt16(data, 0)) * (float)0.01;
            return true;
        }

        /// <summary>
        /// A four-byte signed big-endian count in tenths: 00 00 30 39 is 12345, stored as about
        /// 1234.5 hours.
        /// </summary>
        public bool ReadLddHours()
        {
            byte[] data = ReadData(ReadCommand.LDDHours);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.LddHours = (BitConverter.ToInt32(data, 0)) * (float)0.1;
            return true;
        }

        /// <summary>
        /// The three payload bytes are placed under a zero high byte to form a 32-bit big-endian
        /// integer. For example, 00 C3 50 decodes to 50000, stored unscaled to match WritePrf.
        /// </summary>
        public bool ReadPrf()
        {
            byte[] data = ReadData(ReadCommand.PRF);
            if (data == null)
                return false;

            byte[] temp = new byte[4];

            temp[0] = 0;
            temp[1] = data[0];
            temp[2] = data[1];
            temp[3] = data[2];

            if (BitConverter.IsLittleEndian)
                Array.Reverse(temp);

            _currentPiLaserStatus.Prf = BitConverter.ToInt32(temp, 0);
            return true;
        }

        /// <summary>
        /// 1 maps to EXT; any other byte maps to INT.
        /// </summary>
        public bool ReadPRFSource()
        {
            byte[] data = ReadData(ReadCommand.PRFSource);
            if (data == null)
                return false;

            _currentPiLaserStatus.PrfSource = data[0] == 1 ? SourcesType.EXT : SourcesType.INT;
            return true;
        }

        public bool ReadGateSource()
        {
            byte[] data = ReadData(ReadCommand.GateSource);
            if (data == null)
                return false;

            _currentPiLaserStatus.GateSource = data[0] == 1 ? SourcesType.EXT : SourcesType.INT;
            return true;
        }

        public bool ReadPecSource()
        {
            byte[] data = ReadData(ReadCommand.PECSource);
            if (data == null)
                return false;

            _currentPiLaserStatus.PecSource = data[0] == 1 ? SourcesType.EXT : SourcesType.INT;
            return true;
        }

        /// <summary>
        /// Only 1 counts as enabled.
        /// </summary>
        public bool ReadFPKEnable()
        {
            byte[] data = ReadData(ReadCommand.FPKEnable);
            if (data == null)
                return false;

            _currentPiLaserStatus.FpkEnable = data[0] == 1;
            return true;
        }

        /// <summary>
        /// A two-byte unsigned count multiplied by 10: 00 0C (12) is stored as 120.
        /// </summary>
        public bool ReadFpkRampTime()
        {
            byte[] data = ReadData(ReadCommand.FPKRampTime);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.FpkRampTime = BitConverter.ToUInt16(data, 0) * 10; // 100us 단위를 ms 단위로.

            return true;
        }

        /// <summary>
        /// A two-byte unsigned count multiplied by 100: 00 7B (123) is stored as 12300.
        /// </summary>
        public bool ReadFpkRampRate()
        {
            byte[] data = ReadData(ReadCommand.FPKRampRate);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.FpkRampRate = BitConverter.ToUInt16(data, 0) * 100; // 10Hz 단위를 Khz 단위로.

            return true;
        }

        public bool ReadLpkEnable()
        {
            byte[] data = ReadData(ReadCommand.LPKEnable);
            if (data == null)
                return false;

            _currentPiLaserStatus.LpkEnable = data[0] == 1;
            return true;
        }

        /// <summary>
        /// Same decoding as ReadFpkRampTime: 00 0D (13) is stored as 130.
        /// </summary>
        public bool ReadLpkRampTime()
        {
            byte[] data = ReadData(ReadCommand.LPKRampTime);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);
            _currentPiLaserStatus.LpkRampTime = BitConverter.ToUInt16(data, 0) * 10; // 100us 단위를 ms 단위로.

            return true;
        }

        /// <summary>
        /// Same decoding as ReadFpkRampRate.
        /// </summary>
        public bool ReadLpkRampRate()
        {
            byte[] data = ReadData(ReadCommand.LPKRampRate);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.LpkRampRate = BitConverter.ToUInt16(data, 0) * 100; // 10Hz 단위를 Khz 단위로.

            return true;
        }

        /// <summary>
        /// The point type is sent as the address code and also selects the field to update. A reply
        /// for any point other than SHG, THG or LD1 is fetched and checked but stored nowhere, and
        /// the method still returns true. Values are signed hundredths, so 11 C6 gives 45.50.
        /// </summary>
        public bool ReadTemperatureSetPoint(TemperaturePointType temperaturePoint)
        {
            byte[] data = ReadData(ReadCommand.TemperatureSetPoint, (byte)temperaturePoint);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            if (temperaturePoint == TemperaturePointType.SHG)
                _currentPiLaserStatus.ShgTemperatureSetPoint = (BitConverter.ToInt16(data, 0)) * (float)0.01;

            if (temperaturePoint == TemperaturePointType.THG)
                _currentPiLaserStatus.ThgTemperatureSetPoint = (BitConverter.ToInt16(data, 0)) * (float)0.01;

            if (temperaturePoint == TemperaturePointType.LD1)
                _currentPiLaserStatus.LdTemperatureSetPoint = (BitConverter.ToInt16(data, 0)) * (float)0.01;

            return true;
        }

        /// <summary>
        /// Same address-code request and field selection as ReadTemperatureSetPoint, filling the
        /// actual-temperature fields instead.
        /// </summary>
        public bool ReadActualTemperature(TemperaturePointType temperaturePoint)
        {
            byte[] data = ReadData(ReadCommand.ActualTemperature, (byte)temperaturePoint);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            if (temperaturePoint == TemperaturePointType.SHG)
                _currentPiLaserStatus.ShgActualTemperature = (BitConverter.ToInt16(data, 0)) * (float)0.01;

            if (temperaturePoint == TemperaturePointType.THG)
                _currentPiLaserStatus.ThgActualTemperature = (BitConverter.ToInt16(data, 0)) * (float)0.01;

            if (temperaturePoint == TemperaturePointType.LD1)
                _currentPiLaserStatus.LdActualTemperature = (BitConverter.ToInt16(data, 0)) * (float)0.01;

            return true;
        }

        public bool ReadDutyControl()
        {
            byte[] data = ReadData(ReadCommand.DutyControl);
            if (data == null)
                return false;

            _currentPiLaserStatus.DutyControl = data[0] == 1;
            return true;
        }

        /// <summary>
        /// Rebuilds the 24-bit width the same way as ReadPrf, then scales by 0.1: 00 00 7B is
        /// stored as 12.3.
        /// </summary>
        public bool ReadDutyControlWidth()
        {
            byte[] data = ReadData(ReadCommand.DutyControlWidth);
            if (data == null)
                return false;

            byte[] temp = new byte[4];

            temp[0] = 0;
            temp[1] = data[0];
            temp[2] = data[1];
            temp[3] = data[2];

            if (BitConverter.IsLittleEndian)
                Array.Reverse(temp);

            _currentPiLaserStatus.DutyControlWidth = (BitConverter.ToInt32(temp, 0)) * (float)0.1;
            return true;
        }

        /// <summary>
        /// The level is two signed bytes in tenths: 03 E8 (1000) is stored as 100.0.
        /// </summary>
        public bool ReadPecLevel()
        {
            byte[] data = ReadData(ReadCommand.PECLevel);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            // Buffer size waning...
            if (data.Length < 2)
            {
                // A reply with fewer than two payload bytes counts as success but leaves PecLevel
                // at its previous value, avoiding the exception ToInt16 would throw.
                return true;
            }

            _currentPiLaserStatus.PecLevel = (BitConverter.ToInt16(data, 0)) * (float)0.1;
            return true;
        }

        public bool ReadBurstStatus()
        {
            byte[] data = ReadData(ReadCommand.BurstStatus);
            if (data == null)
                return false;

            _currentPiLaserStatus.BurstStatus = data[0] == 1;
            return true;
        }

        /// <summary>
        /// An unsigned 16-bit count, stored without scaling.
        /// </summary>
        public bool ReadBurstCount()
        {
            byte[] data = ReadData(ReadCommand.BurstCount);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.BurstCount = BitConverter.ToUInt16(data, 0);
            return true;
        }

        /// <summary>
        /// An unsigned 16-bit rate, stored without scaling.
        /// </summary>
        public bool ReadBurstRate()
        {
            byte[] data = ReadData(ReadCommand.BurstRate);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.BurstRate = BitConverter.ToUInt16(data, 0);
            return true;
        }

        /// <summary>
        /// An unsigned 16-bit count, stored without scaling.
        /// </summary>
        public bool ReadBurstCycles()
        {
            byte[] data = ReadData(ReadCommand.BurstCycles);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.BurstCycles = BitConverter.ToUInt16(data, 0);
            return true;
        }

        /// <summary>
        /// 1 maps to SingleShot; any other byte maps to Continuous.
        /// </summary>
        public bool ReadBurstFiringMode()
        {
            byte[] data = ReadData(ReadCommand.BurstFiringMode);
            if (data == null)
                return false;

            _currentPiLaserStatus.BurstFiringMode = data[0] == 1 ? BurstFiringModeType.SingleShot : BurstFiringModeType.Continuous;
            return true;
        }

        public bool ReadBurstTriggerSource()
        {
            byte[] data = ReadData(ReadCommand.BurstTriggerSource);
            if (data == null)
                return false;

            _currentPiLaserStatus.BurstTriggerSource = data[0] == 1 ? BurstTriggerSourceType.Gate : BurstTriggerSourceType.Command;
            return true;
        }

        public bool ReadDutyControlMode()
        {
            byte[] data = ReadData(ReadCommand.DutyControlMode);
            if (data == null)
                return false;

            _currentPiLaserStatus.DutyControlMode = data[0] == 1 ? DutyControlModeType.Track : DutyControlModeType.Fixed;
            return true;
        }

        /// <summary>
        /// A four-byte signed value in hundredths. The whole payload is reversed, so exactly four
        /// bytes are expected.
        /// </summary>
        public bool ReadPowerMonitorReading()
        {
            byte[] data = ReadData(ReadCommand.PowerMonitorReading);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.PowerMonitorReading = (BitConverter.ToInt32(data, 0)) * (float)0.01;
            return true;
        }

        /// <summary>
        /// An unsigned 16-bit value in tenths: 00 64 (100) is stored as 10.0.
        /// </summary>
        public bool ReadFlowReading()
        {
            byte[] data = ReadData(ReadCommand.FlowReading);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.FlowReading = (BitConverter.ToUInt16(data, 0)) * (float)0.1;
            return true;
        }

        /// <summary>
        /// An unsigned 16-bit value stored as it is.
        /// </summary>
        public bool ReadHumidityReading()
        {
            byte[] data = ReadData(ReadCommand.HumidityReading);
            if (data == null)
                return false;

            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);

            _currentPiLaserStatus.HumidityReading = BitConverter.ToUInt16(data, 0);
            return true;
        }

        /// <summary>
        /// Needs at least twelve payload bytes: IP address, subnet mask and gateway, four bytes
        /// each. Each byte is printed as a zero-padded decimal octet, so bytes 7 and 42 appear as
        /// 007 and 042.
        /// </summary>
        public bool ReadNetworkAddress()
        {
            byte[] data = ReadData(ReadCommand.NetworkAddress);
            if (data == null)
                return false;

            // IP, Subnet Mask, Gateway 의 각 Byte 는 받은 순서 그대로 (숫자가 아니므로 뒤집지 않는다)
            _currentPiLaserStatus.IpAddress = string.Format("{0:D3}.{1:D3}.{2:D3}.{3:D3}", data[0], data[1], data[2], data[3]);
            _currentPiLaserStatus.SubnetMask = string.Format("{0:D3}.{1:D3}.{2:D3}.{3:D3}", data[4], data[5], data[6], data[7]);
            _currentPiLaserStatus.Gateway = string.Format("{0:D3}.{1:D3}.{2:D3}.{3:D3}", data[8], data[9], data[10], data[11]);

            return true;
        }
        #endregion

        #region    - [ PRIVATE ]
        /// <summary>
        /// Appends a 16-bit checksum, high byte first, equal to the sum of all bytes. The casts
        /// keep only the low 16 bits, so a sum of 70000 is written as 11 70 (70000 mod 65536 is
        /// 4464, 0x1170). Example: 01 00 00 0F sums to 16 and gains 00 10.
        /// </summary>
        private byte[] AddChecksum(byte[] data)
        {
            byte[] buf = new byte[data.Length + 2];
            data.CopyTo(buf, 0);

            byte[] checkSum = new byte[2];
            int checkCount = 0;
            foreach (byte t in data)
            {
                checkCount += t;
            }

            checkSum[0] = (byte)(checkCount / 256);
            checkSum[1] = (byte)(checkCount % 256);
            checkSum.CopyTo(buf, data.Length);

            return buf;
        }

        /// <summary>
        /// Hex-text wrapper that decodes pairs of hex digits, appends the checksum and re-encodes
        /// everything as uppercase hex. The pair count is Length / 2, so an odd trailing digit is
        /// dropped. A non-hex pair makes Convert.ToByte throw, which the calling transaction's
        /// catch handles.
        /// </summary>
        private string AddChecksum(string data)
        {
            string ret = string.Empty;
            int dataSize = data.Length / 2;
            byte[] bytesData = new byte[dataSize];
            byte[] bytesTemp;

            for (int i = 0; i < dataSize; i++)
            {
                bytesData[i] = Convert.ToByte(data.Substring(i * 2, 2), 16);
            }

            bytesTemp = AddChecksum(bytesData);

            for (int i = 0; i < bytesTemp.Length; i++)
            {
                ret += string.Format("{0:X2}", bytesTemp[i]);
            }

            return ret;
        }

        /// <summary>
        /// Linear search over the enum's values. The byte matches when it equals the integer code
        /// of any value.
        /// </summary>
        private bool CheckCommand(byte data, Array commands)
        {
            foreach (var command in commands)
            {
                if (data == (int)command)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the last two bytes as a big-endian 16-bit checksum and compares it with the
        /// integer sum of every byte before them. The direction, length, address and command bytes
        /// are all covered, mirroring AddChecksum on the sending side.
        /// </summary>
        private bool CheckChecksum(byte[] datas)
        {
            int checkSum = 0;
            int checkData = 0;
            // The two zero high bytes turn the trailer into a non-negative 32-bit value: trailer
            // 00 10 gives 16.
            byte[] buf = new byte[4];
            buf[0] = 0x00;
            buf[1] = 0x00;
            buf[2] = datas[datas.Length - 2];
            buf[3] = datas[datas.Length - 1];

            if (BitConverter.IsLittleEndian)
                Array.Reverse(buf);

            checkData = BitConverter.ToInt32(buf, 0);

            for (int i = 0; i < datas.Length - 2; i++)
            {
                checkSum += datas[i];
            }

            if (checkSum == checkData)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends one read request and returns only the reply's payload. It returns null when the
        /// port is closed, no reply arrives, the reply's command byte is not a ReadCommand value,
        /// the checksum fails, or anything throws. An addressCode of minus 1 puts 00 in the address
        /// slot; other values select a sub-target such as a temperature point.
        /// </summary>
        private byte[] ReadData(ReadCommand command, int addressCode = -1)
        {
            if (!IsOpen)
            {
                return null;
            }

            lock (_lockObject)
            {
                try
                {
                    // Monitor.Wait releases the lock while another transaction holds the flag and
                    // reacquires it before the flag is tested again. That is why the test sits
                    // inside the lock statement.
                    while (_isLock)
                    {
                        Monitor.Wait(_lockObject);
                    }
                    _isLock = true;

                    // Enforces at least 100 ms between the end of the previous transaction and
                    // this one. It polls in 1 ms steps while holding the lock, so other callers
                    // queue behind it. With 38 reads per pass, a full poll pass takes roughly 3.8
                    // s or more.
                    while ((DateTime.Now - checkDate).TotalSeconds < 0.1)
                    {
                        Thread.Sleep(1);
                    }

                    string responseHex = string.Empty;
                    string dataString;
                    // In the request frame, 01 marks a read and 00 is the zero payload length,
                    // followed by address and command. ReadStatus becomes 01 00 00 0F with
                    // checksum 00 10, sent as "0100000F0010" plus a carriage return.
                    if (addressCode == -1)
                        dataString = string.Format("010000{0:X2}", (int)command);
                    else
                        dataString = string.Format("0100{0:X2}{1:X2}", addressCode, (int)command);

                    dataString = AddChecksum(dataString) + "\r";

                    // WriteRead sends the frame and returns the reply text; null means no reply
                    // was obtained.
                    string response = WriteRead(dataString);
                    if (response == null)
                    {
                        return null;
                    }

                    responseHex = response.Replace("\r", "");

                    // The reply layout mirrors the request: byte 1 is the payload length, byte 3
                    // the command, the payload starts at byte 4, and the last two bytes are the
                    // checksum. A reply shorter than four bytes, a non-hex character, or a length
                    // byte larger than the data present throws and ends in the catch below.
                    byte[] readBuff = new byte[responseHex.Length / 2];
                    for (int i = 0; i < readBuff.Length; i++)
                    {
                        readBuff[i] = Convert.ToByte(responseHex.Substring(i * 2, 2), 16);
                    }

                    if (!CheckCommand(readBuff[3], Enum.GetValues(typeof(ReadCommand))))
                    {
                        return null;
                    }

                    if (!CheckChecksum(readBuff))
                    {
                        return null;
                    }

                    // Copies exactly readBuff[1] bytes. A length byte of 0 yields an empty array,
                    // which the Read methods then index at position 0.
                    byte[] buf = new byte[readBuff[1]];
                    for (int i = 0; i < readBuff[1]; i++)
                    {
                        buf[i] = readBuff[i + 4];
                    }

                    return buf;
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    return null;
                }
                finally
                {
                    // Runs on every exit path, including early null returns and exceptions. It
                    // restarts the 100 ms gap, clears the flag and wakes one waiting caller;
                    // without it, later callers would wait forever.
                    checkDate = DateTime.Now;
                    _isLock = false;
                    Monitor.Pulse(_lockObject);
                }
            }
        }

        /// <summary>
        /// Builds and sends a write frame without reading any reply, so true means only that Write
        /// returned without throwing. It shares ReadData's flag, monitor and 100 ms gap, so a write
        /// from another thread waits behind any poll read in progress.
        /// </summary>
        private bool WriteData(WriteCommand command, byte[] bytesData = null, int addressCode = -1)
        {
            if (!IsOpen)
            {
                return false;
            }

            lock (_lockObject)
            {
                try
                {
                    while (_isLock)
                    {
                        Monitor.Wait(_lockObject);
                    }
                    _isLock = true;

                    while ((DateTime.Now - checkDate).TotalSeconds < 0.1)
                    {
                        Thread.Sleep(1);
                    }

                    string dataString;
                    // With no payload, the length byte is 00. In this class, only WriteSystemReset
                    // sends no payload.
                    if (bytesData == null)
                    {
                        if (addressCode == -1)
                            dataString = string.Format("000000{0:X2}", (int)command);
                        else
                            dataString = string.Format("0000{0:X2}{1:X2}", addressCode, (int)command);
                    }
                    else
                    {
                        // The length byte is the payload's byte count, and the payload follows as
                        // hex. Example: WriteSetCurrent at 12.34 A sends 00 02 00 11 04 D2 with
                        // checksum 00 E9.
                        if (addressCode == -1)
                            dataString = string.Format("00{0:X2}00{1:X2}", bytesData.Length, (int)command);
                        else
                            dataString = string.Format("00{0:X2}{1:X2}{2:X2}", bytesData.Length, addressCode, (int)command);
                        foreach (var value in bytesData)
                        {
                            dataString += string.Format("{0:X2}", value);
                        }
                    }

                    dataString = AddChecksum(dataString) + "\r";

                    Write(dataString);

                    return true;
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    return false;
                }
                finally
                {
                    // Same cleanup as ReadData: on every exit path it resets the gap timer, clears
                    // the flag and wakes one waiter.
                    checkDate = DateTime.Now;
                    _isLock = false;
                    Monitor.Pulse(_lockObject);
                }
            }
        }

        /// <summary>
        /// One poll pass of 38 reads, each run only when statusUpdate calls MoveNext, so reads are
        /// spread one per tick. ReadStatus comes first, so the status bits that WriteSetCurrent
        /// checks are refreshed at the start of each pass.
        /// </summary>
        public IEnumerator PiLaserReads()
        {
            yield return ReadStatus();
            yield return ReadBoardFaults();
            yield return ReadSoftFaults();
            yield return ReadEnableShutter();
            yield return ReadEnableLdd();
            yield return ReadSetCurrent();
            yield return ReadActualCurrent();
            yield return ReadDiodeVoltage();
            yield return ReadMaxCurrent();
            yield return ReadLddHours();
            yield return ReadPrf();
            yield return ReadPRFSource();
            yield return ReadGateSource();
            yield return ReadPecSource();
            yield return ReadFPKEnable();
            yield return ReadFpkRampTime();
            yield return ReadFpkRampRate();
            yield return ReadLpkEnable();
            yield return ReadLpkRampTime();
            yield return ReadLpkRampRate();
            // Set points and actual temperatures are each read for SHG, THG and LD1, the three
            // points whose values the read methods store.
            yield return ReadTemperatureSetPoint(TemperaturePointType.SHG);
            yield return ReadTemperatureSetPoint(TemperaturePointType.THG);
            yield return ReadTemperatureSetPoint(TemperaturePointType.LD1);
            yield return ReadActualTemperature(TemperaturePointType.SHG);
            yield return ReadActualTemperature(TemperaturePointType.THG);
            yield return ReadActualTemperature(TemperaturePointType.LD1);
            yield return ReadDutyControl();
            yield return ReadDutyControlWidth();
            yield return ReadPecLevel();
            yield return ReadBurstStatus();
            yield return ReadBurstCount();
            yield return ReadBurstRate();
            yield return ReadBurstFiringMode();
            yield return ReadBurstTriggerSource();
            yield return ReadDutyControlMode();
            yield return ReadPowerMonitorReading();
            yield return ReadFlowReading();
            yield return ReadHumidityReading();
        }
        #endregion
    }
}
