/*
 * Holds the last known laser state as decoded flag groups plus plain settings and readings. Each
 * flag group is a struct of booleans that one Change method fills from a single status byte, where
 * bit 0 is the least significant bit. Callers read a group through its property, which hands back
 * a struct copy. The remaining properties store whatever value they are given, with no checks and
 * no link to the flag groups. State starts all false or zero, except the three network address
 * strings.
 */
using System;
using System.Collections;


namespace VALRAFEN.Module
{
    public class PiLaserStatus
    {
        /// <summary>
        /// Decoded by ChangeSoftFaults from the low four bits of one byte: HfSync is bit 0,
        /// LddInterlock bit 1, ShutterInterlock bit 2 and LowExtFrequency bit 3. Bits 4–7 of that
        /// byte go into no field.
        /// </summary>
        public struct SoftFaults
        {
            /// <summary>
            /// Bit 0 of the soft-fault byte. It is separate from GeneralAlarms.HfSync, which is bit
            /// 6 of another byte, so the two can differ.
            /// </summary>
            private bool _hfSync;

            /// <summary>
            /// Bit 1 of the soft-fault byte. It is unrelated to SystemStatus.LddInterlock, which is
            /// read from bit 6 of the status byte, so the two can disagree.
            /// </summary>
            private bool _lddInterlock;

            /// <summary>
            /// Bit 2 of the soft-fault byte. SystemStatus.ShutterInterlock is a separate flag taken
            /// from bit 5 of the status byte.
            /// </summary>
            private bool _shutterInterlock;

            private bool _lowExtFrequency;

            public bool HfSync
            {
                get => _hfSync;
                set => _hfSync = value;
            }

            public bool LddInterlock
            {
                get => _lddInterlock;
                set => _lddInterlock = value;
            }

            public bool ShutterInterlock
            {
                get => _shutterInterlock;
                set => _shutterInterlock = value;
            }

            public bool LowExtFrequency
            {
                get => _lowExtFrequency;
                set => _lowExtFrequency = value;
            }
        }

        /// <summary>
        /// Decoded by ChangeBoardFaults from all eight bits in declaration order, with Main as bit
        /// 0 and Motor as bit 7. For example, 0x81 (binary 10000001) sets Main and Motor true and
        /// leaves the other six false.
        /// </summary>
        public struct BoardFaults
        {
            private bool _main;

            private bool _common;

            private bool _temperature;

            private bool _sensor;

            private bool _powerMonitor;

            private bool _pulse;

            private bool _ldd;

            private bool _motor;

            public bool Main
            {
                get => _main;
                set => _main = value;
            }

            public bool Common
            {
                get => _common;
                set => _common = value;
            }

            public bool Temperature
            {
                get => _temperature;
                set => _temperature = value;
            }

            public bool Sensor
            {
                get => _sensor;
                set => _sensor = value;
            }

            public bool PowerMonitor
            {
                get => _powerMonitor;
                set => _powerMonitor = value;
            }

            public bool Pulse
            {
                get => _pulse;
                set => _pulse = value;
            }

            public bool Ldd
            {
                get => _ldd;
                set => _ldd = value;
            }

            public bool Motor
            {
                get => _motor;
                set => _motor = value;
            }
        }

        /// <summary>
        /// Decoded by ChangeSystemStatus from bits 0–6 in declaration order, from PowerOn as bit 0
        /// to LddInterlock as bit 6. Bit 7 of that byte is not kept. For example, 0x09 (binary
        /// 00001001) sets PowerOn and LddOn.
        /// </summary>
        public struct SystemStatus
        {
            private bool _powerOn;

            private bool _shutterEnabled;

            private bool _keySwitch;

            private bool _lddOn;

            private bool _qswOn;

            private bool _shutterInterlock;

            private bool _lddInterlock;

            public bool PowerOn
            {
                get => _powerOn;
                set => _powerOn = value;
            }

            public bool ShutterEnabled
            {
                get => _shutterEnabled;
                set => _shutterEnabled = value;
            }

            public bool KeySwitch
            {
                get => _keySwitch;
                set => _keySwitch = value;
            }

            public bool LddOn
            {
                get => _lddOn;
                set => _lddOn = value;
            }

            public bool QswOn
            {
                get => _qswOn;
                set => _qswOn = value;
            }

            public bool ShutterInterlock
            {
                get => _shutterInterlock;
                set => _shutterInterlock = value;
            }

            public bool LddInterlock
            {
                get => _lddInterlock;
                set => _lddInterlock = value;
            }
        }

        /// <summary>
        /// Decoded by ChangeSystemFaults from bits 0–3 only: Memory, SdCard, BoardCommunication,
        /// then BoardState. The upper four bits are ignored, so 0xF2 leaves only SdCard true.
        /// </summary>
        public struct SystemFaults
        {
            private bool _memory;

            private bool _sdCard;

            private bool _boardCommunication;

            private bool _boardState;

            public bool Memory
            {
                get => _memory;
                set => _memory = value;
            }

            public bool SdCard
            {
                get => _sdCard;
                set => _sdCard = value;
            }

            public bool BoardCommunication
            {
                get => _boardCommunication;
                set => _boardCommunication = value;
            }

            public bool BoardState
            {
                get => _boardState;
                set => _boardState = value;
            }
        }

        /// <summary>
        /// Decoded by ChangeGeneralAlarms from bits 0–6 in declaration order, with Ldd1 as bit 0
        /// and HfSync as bit 6. Bit 7 is not stored.
        /// </summary>
        public struct GeneralAlarms
        {
            private bool _ldd1;

            private bool _ldd2;

            private bool _qsw;

            private bool _flow;

            private bool _wet;

            private bool _humidity;

            private bool _hfSync;

            public bool Ldd1
            {
                get => _ldd1;
                set => _ldd1 = value;
            }

            public bool Ldd2
            {
                get => _ldd2;
                set => _ldd2 = value;
            }

            public bool Qsw
            {
                get => _qsw;
                set => _qsw = value;
            }

            public bool Flow
            {
                get => _flow;
                set => _flow = value;
            }

            public bool Wet
            {
                get => _wet;
                set => _wet = value;
            }

            public bool Humidity
            {
                get => _humidity;
                set => _humidity = value;
            }

            public bool HfSync
            {
                get => _hfSync;
                set => _hfSync = value;
            }
        }

        /// <summary>
        /// The number in each property name equals its bit position in the byte passed to
        /// ChangeTemperatureControlFaults, so 0x10 (binary 00010000) sets only
        /// TemperatureControlFault4.
        /// </summary>
        public struct TemperatureControlFaults
        {
            private bool _temperatureControlFault0;

            private bool _temperatureControlFault1;

            private bool _temperatureControlFault2;

            private bool _temperatureControlFault3;

            private bool _temperatureControlFault4;

            private bool _temperatureControlFault5;

            private bool _temperatureControlFault6;

            private bool _temperatureControlFault7;

            public bool TemperatureControlFault0
            {
                get => _temperatureControlFault0;
                set => _temperatureControlFault0 = value;
            }

            public bool TemperatureControlFault1
            {
                get => _temperatureControlFault1;
                set => _temperatureControlFault1 = value;
            }

            public bool TemperatureControlFault2
            {
                get => _temperatureControlFault2;
                set => _temperatureControlFault2 = value;
            }

            public bool TemperatureControlFault3
            {
                get => _temperatureControlFault3;
                set => _temperatureControlFault3 = value;
            }

            public bool TemperatureControlFault4
            {
                get => _temperatureControlFault4;
                set => _temperatureControlFault4 = value;
            }

            public bool TemperatureControlFault5
            {
                get => _temperatureControlFault5;
                set => _temperatureControlFault5 = value;
            }

            public bool TemperatureControlFault6
            {
                get => _temperatureControlFault6;
                set => _temperatureControlFault6 = value;
            }

            public bool TemperatureControlFault7
            {
                get => _temperatureControlFault7;
                set => _temperatureControlFault7 = value;
            }
        }

        /// <summary>
        /// Decoded by ChangeSystemState from bits 0–5 in declaration order. Each flag is copied on
        /// its own, so nothing here keeps the states exclusive: 0x14 sets Running and SoftFault
        /// together. Bits 6 and 7 are ignored.
        /// </summary>
        public struct SystemState
        {
            private bool _systemInitialization;

            private bool _setup;

            private bool _running;

            private bool _standby;

            private bool _softFault;

            private bool _hardFault;

            public bool SystemInitialization
            {
                get => _systemInitialization;
                set => _systemInitialization = value;
            }

            public bool Setup
            {
                get => _setup;
                set => _setup = value;
            }

            public bool Running
            {
                get => _running;
                set => _running = value;
            }

            public bool Standby
            {
                get => _standby;
                set => _standby = value;
            }

            public bool SoftFault
            {
                get => _softFault;
                set => _softFault = value;
            }

            public bool HardFault
            {
                get => _hardFault;
                set => _hardFault = value;
            }
        }

        /// <summary>
        /// The Change methods update each group through its field, never through its property. The
        /// property getter returns a copy, and assigning a member of that copy would not reach this
        /// field (the compiler rejects that form).
        /// </summary>
        private SoftFaults _currentSoftFaults;

        private BoardFaults _currentBoardFaults;

        private SystemStatus _currentSystemStatus;

        private SystemFaults _currentSystemFaults;

        private GeneralAlarms _currentGeneralAlarms;

        private TemperatureControlFaults _currentTemperatureControlFaults;

        private SystemState _currentSystemState;

        /// <summary>
        /// Stored flags only: nothing here ties them to SystemStatus.ShutterEnabled or LddOn, which
        /// change only when a status byte is decoded.
        /// </summary>
        private bool _enableShutter;

        private bool _enableLdd;

        /// <summary>
        /// The current, voltage and hour values are kept exactly as assigned. No sign or range
        /// check is made, and SetCurrent is never compared with MaxCurrent here.
        /// </summary>
        private float _setCurrent;

        private float _actualCurrent;

        private float _diodeVoltage;

        private float _maxCurrent;

        private float _lddHours;

        /// <summary>
        /// A signed int, so a negative assignment is stored as is.
        /// </summary>
        private int _prf;

        /// <summary>
        /// The three source fields start at the zero value of SourcesType until a setter runs.
        /// </summary>
        private SourcesType _prfSource;

        private SourcesType _gateSource;

        private SourcesType _pecSource;

        private bool _fpkEnable;

        /// <summary>
        /// The ramp time and rate values are independent of the FpkEnable and LpkEnable flags;
        /// toggling a flag leaves them unchanged.
        /// </summary>
        private int _fpkRampTime;

        private int _fpkRampRate;

        private bool _lpkEnable;

        private int _lpkRampTime;

        private int _lpkRampRate;

        /// <summary>
        /// Set points and actual temperatures are held separately; this class computes no
        /// difference between them and raises no deviation flag.
        /// </summary>
        private float _shgTemperatureSetPoint;

        private float _thgTemperatureSetPoint;

        private float _ldTemperatureSetPoint;

        private float _shgActualTemperature;

        private float _thgActualTemperature;

        private float _ldActualTemperature;

        private bool _dutyControl;

        private float _dutyControlWidth;

        private float _pecLevel;

        private bool _burstStatus;

        /// <summary>
        /// ushort limits each burst value to 0–65535. A caller holding a wider integer must cast,
        /// and an unchecked cast wraps, so 70000 becomes 4464.
        /// </summary>
        private ushort _burstCount;

        private ushort _burstRate;

        private ushort _burstCycles;

        private BurstFiringModeType _burstFiringMode;

        private BurstTriggerSourceType _burstTriggerSource;

        private DutyControlModeType _dutyControlMode;

        private float _powerMonitorReading;

        private float _flowReading;

        /// <summary>
        /// Same 0–65535 range, with no fractional part, unlike FlowReading.
        /// </summary>
        private ushort _humidityReading;

        /// <summary>
        /// The constructor gives these three a dotted all-zero text, so they read as a non-null
        /// string before any assignment.
        /// </summary>
        private string _ipAddress;

        private string _subnetMask;

        private string _gateway;

        /// <summary>
        /// Each read returns a snapshot copy of the group that does not follow later Change calls;
        /// a caller must read again to see new flags.
        /// </summary>
        public SoftFaults CurrentSoftFaults { get => _currentSoftFaults; private set => _currentSoftFaults = value; }

        public BoardFaults CurrentBoardFaults { get => _currentBoardFaults; private set => _currentBoardFaults = value; }

        public SystemStatus CurrentSystemStatus { get => _currentSystemStatus; private set => _currentSystemStatus = value; }

        public SystemFaults CurrentSystemFaults { get => _currentSystemFaults; private set => _currentSystemFaults = value; }

        public GeneralAlarms CurrentGeneralAlarms { get => _currentGeneralAlarms; private set => _currentGeneralAlarms = value; }

        public TemperatureControlFaults CurrentTemperatureControlFaults { get => _currentTemperatureControlFaults; private set => _currentTemperatureControlFaults = value; }

        public SystemState CurrentSystemState { get => _currentSystemState; private set => _currentSystemState = value; }

        /// <summary>
        /// This and the following value properties pass straight through. The setter stores the
        /// value unchanged and raises no notification, so readers see a change only when they read
        /// again.
        /// </summary>
        public bool EnableShutter
        {
            get => _enableShutter;
            set => _enableShutter = value;
        }

        public bool EnableLdd
        {
            get => _enableLdd;
            set => _enableLdd = value;
        }

        public float SetCurrent
        {
            get => _setCurrent;
            set => _setCurrent = value;
        }

        public float ActualCurrent
        {
            get => _actualCurrent;
            set => _actualCurrent = value;
        }

        public float DiodeVoltage
        {
            get => _diodeVoltage;
            set => _diodeVoltage = value;
        }

        public float MaxCurrent
        {
            get => _maxCurrent;
            set => _maxCurrent = value;
        }

        public float LddHours
        {
            get => _lddHours;
            set => _lddHours = value;
        }

        public int Prf
        {
            get => _prf;
            set => _prf = value;
        }

        /// <summary>
        /// PRF source.
        /// </summary>
        public SourcesType PrfSource
        {
            get => _prfSource;
            set => _prfSource = value;
        }

        /// <summary>
        /// GATE source.
        /// </summary>
        public SourcesType GateSource
        {
            get => _gateSource;
            set => _gateSource = value;
        }

        /// <summary>
        /// PEC source.
        /// </summary>
        public SourcesType PecSource
        {
            get => _pecSource;
            set => _pecSource = value;
        }

        /// <summary>
        /// The Fpk flag, ramp time and ramp rate are three separate values; the class keeps no
        /// relation between them.
        /// </summary>
        public bool FpkEnable
        {
            get => _fpkEnable;
            set => _fpkEnable = value;
        }

        public int FpkRampTime
        {
            get => _fpkRampTime;
            set => _fpkRampTime = value;
        }

        public int FpkRampRate
        {
            get => _fpkRampRate;
            set => _fpkRampRate = value;
        }

        public bool LpkEnable
        {
            get => _lpkEnable;
            set => _lpkEnable = value;
        }

        public int LpkRampTime
        {
            get => _lpkRampTime;
            set => _lpkRampTime = value;
        }

        public int LpkRampRate
        {
            get => _lpkRampRate;
            set => _lpkRampRate = value;
        }

        public float ShgTemperatureSetPoint
        {
            get => _shgTemperatureSetPoint;
            set => _shgTemperatureSetPoint = value;
        }

        public float ThgTemperatureSetPoint
        {
            get => _thgTemperatureSetPoint;
            set => _thgTemperatureSetPoint = value;
        }

        public float LdTemperatureSetPoint
        {
            get => _ldTemperatureSetPoint;
            set => _ldTemperatureSetPoint = value;
        }

        public float ShgActualTemperature
        {
            get => _shgActualTemperature;
            set => _shgActualTemperature = value;
        }

        public float ThgActualTemperature
        {
            get => _thgActualTemperature;
            set => _thgActualTemperature = value;
        }

        public float LdActualTemperature
        {
            get => _ldActualTemperature;
            set => _ldActualTemperature = value;
        }

        public bool DutyControl
        {
            get => _dutyControl;
            set => _dutyControl = value;
        }

        public float DutyControlWidth
        {
            get => _dutyControlWidth;
            set => _dutyControlWidth = value;
        }

        public float PecLevel
        {
            get => _pecLevel;
            set => _pecLevel = value;
        }

        public bool BurstStatus
        {
            get => _burstStatus;
            set => _burstStatus = value;
        }

        /// <summary>
        /// BurstCount, BurstRate and BurstCycles are set independently, and nothing here checks one
        /// against another or against BurstStatus.
        /// </summary>
        public ushort BurstCount
        {
            get => _burstCount;
            set => _burstCount = value;
        }

        public ushort BurstRate
        {
            get => _burstRate;
            set => _burstRate = value;
        }

        public ushort BurstCycles
        {
            get => _burstCycles;
            set => _burstCycles = value;
        }

        public BurstFiringModeType BurstFiringMode
        {
            get => _burstFiringMode;
            set => _burstFiringMode = value;
        }

        public BurstTriggerSourceType BurstTriggerSource
        {
            get => _burstTriggerSource;
            set => _burstTriggerSource = value;
        }

        /// <summary>
        /// Like the two burst enums above, this starts at its type's zero value.
        /// </summary>
        public DutyControlModeType DutyControlMode
        {
            get => _dutyControlMode;
            set => _dutyControlMode = value;
        }

        public float PowerMonitorReading
        {
            get => _powerMonitorReading;
            set => _powerMonitorReading = value;
        }

        public float FlowReading
        {
            get => _flowReading;
            set => _flowReading = value;
        }

        public ushort HumidityReading
        {
            get => _humidityReading;
            set => _humidityReading = value;
        }

        /// <summary>
        /// Any string is accepted, including null or text that is not an address; nothing parses or
        /// validates it.
        /// </summary>
        public string IpAddress
        {
            get => _ipAddress;
            set => _ipAddress = value;
        }

        public string SubnetMask
        {
            get => _subnetMask;
            set => _subnetMask = value;
        }

        public string Gateway
        {
            get => _gateway;
            set => _gateway = value;
        }

        /// <summary>
        /// The new struct instances are all-false, the same as a field's default state. Numeric and
        /// enum settings stay zero until assigned.
        /// </summary>
        public PiLaserStatus()
        {
            _currentSoftFaults = new SoftFaults();
            _currentBoardFaults = new BoardFaults();
            _currentSystemStatus = new SystemStatus();
            _currentSystemFaults = new SystemFaults();
            _currentGeneralAlarms = new GeneralAlarms();
            _currentTemperatureControlFaults = new TemperatureControlFaults();
            _currentSystemState = new SystemState();

            IpAddress = "000.000.000.000";
            SubnetMask = "000.000.000.000";
            Gateway = "000.000.000.000";
        }

        /// <summary>
        /// A BitArray built from a byte array numbers bits from the least significant one. For
        /// example, 0x06 (binary 00000110) gives HfSync false, LddInterlock true, ShutterInterlock
        /// true and LowExtFrequency false. Every mapped flag is overwritten, so a bit that is clear
        /// in the new byte clears the flag.
        /// </summary>
        public void ChangeSoftFaults(byte softFaults)
        {
            // A one-element array gives a BitArray of exactly eight entries, so indexes 0–7 are
            // the only valid ones.
            var currentSoftFaults = new BitArray(new[] { softFaults });
            _currentSoftFaults.HfSync = currentSoftFaults[0];
            _currentSoftFaults.LddInterlock = currentSoftFaults[1];
            _currentSoftFaults.ShutterInterlock = currentSoftFaults[2];
            _currentSoftFaults.LowExtFrequency = currentSoftFaults[3];
        }

        /// <summary>
        /// All eight bits map to a flag, so 0x00 clears every board fault and 0xFF sets all eight.
        /// </summary>
        public void ChangeBoardFaults(byte boardFaults)
        {
            var currentBoardFaults = new BitArray(new[] { boardFaults });
            _currentBoardFaults.Main = currentBoardFaults[0];
            _currentBoardFaults.Common = currentBoardFaults[1];
            _currentBoardFaults.Temperature = currentBoardFaults[2];
            _currentBoardFaults.Sensor = currentBoardFaults[3];
            _currentBoardFaults.PowerMonitor = currentBoardFaults[4];
            _currentBoardFaults.Pulse = currentBoardFaults[5];
            _currentBoardFaults.Ldd = currentBoardFaults[6];
            _currentBoardFaults.Motor = currentBoardFaults[7];
        }

        /// <summary>
        /// For example, 0x23 (binary 00100011) sets PowerOn, ShutterEnabled and ShutterInterlock,
        /// and clears the rest. Only indexes 0–6 are read.
        /// </summary>
        public void ChangeSystemStatus(byte systemStatus)
        {
            var currentSystemStatus = new BitArray(new[] { systemStatus });
            _currentSystemStatus.PowerOn = currentSystemStatus[0];
            _currentSystemStatus.ShutterEnabled = currentSystemStatus[1];
            _currentSystemStatus.KeySwitch = currentSystemStatus[2];
            _currentSystemStatus.LddOn = currentSystemStatus[3];
            _currentSystemStatus.QswOn = currentSystemStatus[4];
            _currentSystemStatus.ShutterInterlock = currentSystemStatus[5];
            _currentSystemStatus.LddInterlock = currentSystemStatus[6];
        }

        /// <summary>
        /// For example, 0x0C (binary 00001100) sets BoardCommunication and BoardState and clears
        /// Memory and SdCard.
        /// </summary>
        public void ChangeSystemFaults(byte systemFaults)
        {
            var currentSystemFaults = new BitArray(new[] { systemFaults });
            _currentSystemFaults.Memory = currentSystemFaults[0];
            _currentSystemFaults.SdCard = currentSystemFaults[1];
            _currentSystemFaults.BoardCommunication = currentSystemFaults[2];
            _currentSystemFaults.BoardState = currentSystemFaults[3];
        }

        /// <summary>
        /// For example, 0x48 (binary 01001000) sets Flow from bit 3 and HfSync from bit 6, and
        /// clears the other five alarms.
        /// </summary>
        public void ChangeGeneralAlarms(byte generalAlarms)
        {
            var currentGeneralAlarms = new BitArray(new[] { generalAlarms });
            _currentGeneralAlarms.Ldd1 = currentGeneralAlarms[0];
            _currentGeneralAlarms.Ldd2 = currentGeneralAlarms[1];
            _currentGeneralAlarms.Qsw = currentGeneralAlarms[2];
            _currentGeneralAlarms.Flow = currentGeneralAlarms[3];
            _currentGeneralAlarms.Wet = currentGeneralAlarms[4];
            _currentGeneralAlarms.Humidity = currentGeneralAlarms[5];
            _currentGeneralAlarms.HfSync = currentGeneralAlarms[6];
        }

        /// <summary>
        /// The whole byte is copied bit for bit, so the byte's value round-trips through the eight
        /// flags.
        /// </summary>
        public void ChangeTemperatureControlFaults(byte temperatureControlFaults)
        {
            var currentTemperatureControlFaults = new BitArray(new[] { temperatureControlFaults });
            _currentTemperatureControlFaults.TemperatureControlFault0 = currentTemperatureControlFaults[0];
            _currentTemperatureControlFaults.TemperatureControlFault1 = currentTemperatureControlFaults[1];
            _currentTemperatureControlFaults.TemperatureControlFault2 = currentTemperatureControlFaults[2];
            _currentTemperatureControlFaults.TemperatureControlFault3 = currentTemperatureControlFaults[3];
            _currentTemperatureControlFaults.TemperatureControlFault4 = currentTemperatureControlFaults[4];
            _currentTemperatureControlFaults.TemperatureControlFault5 = currentTemperatureControlFaults[5];
            _currentTemperatureControlFaults.TemperatureControlFault6 = currentTemperatureControlFaults[6];
            _currentTemperatureControlFaults.TemperatureControlFault7 = currentTemperatureControlFaults[7];
        }

        /// <summary>
        /// For example, 0x04 sets Running alone. A byte with several bits set sets several states,
        /// since no priority is applied.
        /// </summary>
        public void ChangeSystemState(byte systemState)
        {
            var currentSystemState = new BitArray(new[] { systemState });
            _currentSystemState.SystemInitialization = currentSystemState[0];
            _currentSystemState.Setup = currentSystemState[1];
            _currentSystemState.Running = currentSystemState[2];
            _currentSystemState.Standby = currentSystemState[3];
            _currentSystemState.SoftFault = currentSystemState[4];
            _currentSystemState.HardFault = currentSystemState[5];
        }
    }
}
