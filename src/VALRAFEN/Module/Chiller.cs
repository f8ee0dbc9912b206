/*
 * Polls a serially connected chiller with Modbus ASCII text frames, decodes its measurement and
 * flag registers, and raises equipment alarms from the flag bits. The constructor sets up the port
 * and starts a thread that wakes every 500 ms. When the port is open, the thread reads status and
 * then checks alarms. When it is closed, the thread tries to reopen it and raises a disconnect
 * alarm if that fails. GetStatus reads 13 holding registers in one request, cuts the hex reply
 * into four-character fields, scales four of them into the float properties and passes five of
 * them to nested flag structs. Each struct's SetData spreads bits 0–15 into a bool array and named
 * properties, and AlarmCheck reads those structs to call the equipment's alarm manager.
 */
using EasyModbus;
using System;
using System.IO.Ports;
using System.Threading;

namespace VALRAFEN.Module
{
    /// <summary>
    /// Relies on the ComPort base for serialPort, IsOpen, Open and WriteRead. Every exchange with
    /// the device, whether polling or a Run/Stop command, goes through WriteRead as a string sent
    /// and a string received.
    /// </summary>
    public class Chiller : ComPort
    {
        /// <summary>
        /// 순환액 토출 온도
        /// </summary>
        private float _circulatingFluidDischargeTemperature = 0;
        /// <summary>
        /// Set only by GetStatus from register 0 of the status read (reply offset 6), scaled by
        /// 0.1: raw hex "00FA" is 250, giving 25.0. The unit follows
        /// StatusFlag1.TemperatureUnitFlag, and no conversion is done here.
        /// </summary>
        public float CirculatingFluidDischargeTemperature
        {
            get
            {
                return this._circulatingFluidDischargeTemperature;
            }
            private set
            {
                this._circulatingFluidDischargeTemperature = value;
            }
        }
        /// <summary>
        /// 순환액 토출 압력
        /// </summary>
        private float _circulatingFluidDischargePressure = 0;
        /// <summary>
        /// Set only by GetStatus from register 2 (reply offset 14), scaled by 0.01: raw "0032" is
        /// 50, giving 0.50. StatusFlag1.PressUnitFlag reports whether the device is sending MPa or
        /// kPa, and the value is stored as received.
        /// </summary>
        public float CirculatingFluidDischargePressure
        {
            get
            {
                return this._circulatingFluidDischargePressure;
            }
            private set
            {
                this._circulatingFluidDischargePressure = value;
            }
        }

        /// <summary>
        /// 전기비저항 또는 전기전도율 
        /// </summary>
        private float _electricResistivity = 0;
        /// <summary>
        /// Set only by GetStatus from register 3 (reply offset 18), scaled by 0.1: raw "03E8" is
        /// 1000, giving 100.0.
        /// </summary>
        public float ElectricResistivity
        {
            get
            {
                return this._electricResistivity;
            }
            private set
            {
                this._electricResistivity = value;
            }
        }

        /// <summary>
        /// Owning equipment, assigned once in the constructor before the polling thread starts. The
        /// thread reads its IsDisposed to decide when to stop and uses its alarmManager both to
        /// raise alarms and to look up standing ones.
        /// </summary>
        private Equipment _equipment = null;

        /// <summary>
        /// 장비 이상 유무
        /// </summary>
        public StatusFlag1 statusFlag1 = new StatusFlag1();
        /// <summary>
        /// Filled from alarm register 5 of the status read (reply offset 26).
        /// </summary>
        public AlarmFlag1 alarmFlag1 = new AlarmFlag1();
        /// <summary>
        /// Filled from alarm register 6 (reply offset 30).
        /// </summary>
        public AlarmFlag2 alarmFlag2 = new AlarmFlag2();
        /// <summary>
        /// Filled from alarm register 7 (reply offset 34).
        /// </summary>
        public AlarmFlag3 alarmFlag3 = new AlarmFlag3();
        /// <summary>
        /// Filled from register 9 (reply offset 42).
        /// </summary>
        public StatusFlag2 statusFlag2 = new StatusFlag2();

        /// <summary>
        /// 순환액 설정 온도
        /// </summary>
        private float _circulatingFluidSetTemperature = 0;
        /// <summary>
        /// Set only by GetStatus from register 11 (reply offset 50), scaled by 0.1: raw "00C8" is
        /// 200, giving 20.0. This class only reads the set point and has no method that writes it
        /// to the device.
        /// </summary>
        public float CirculatingFluidSetTemperature
        {
            get
            {
                return this._circulatingFluidSetTemperature;
            }
            private set
            {
                this._circulatingFluidSetTemperature = value;
            }
        }
        
        /// <summary>
        /// Decodes the 16-bit status register 4. Bit i of the register value becomes Datas[i] and
        /// also the named property assigned in SetData. All setters are private, so SetData is the
        /// only way the values change.
        /// </summary>
        public struct StatusFlag1
        {
            private bool[] _datas;
            /// <summary>
            /// Allocated lazily as 16 entries on first get. Because the struct is a value type, the
            /// new array sticks only to the instance whose getter ran. Copies made after that share
            /// the same array reference and so see later SetData writes, while a copy made before
            /// first access gets its own array.
            /// </summary>
            public bool[] Datas
            {
                get
                {
                    if (this._datas == null)
                    {
                        this._datas = new bool[16];
                    }

                    return this._datas;
                }
                private set
                {
                    this._datas = value;
                }
            }

            /// <summary>
            /// run flag
            /// 0 : stop
            /// 1 : run
            /// </summary>
            private bool _runFlag;
            /// <summary>
            /// Bit 0 of status register 4 (mask 0x0001).
            /// </summary>
            public bool RunFlag
            {
                get
                {
                    return this._runFlag;
                }
                private set
                {
                    this._runFlag = value;
                }
            }

            /// <summary>
            /// 작동정지 경보 발생 Flag
            /// 0 : 정상
            /// 1 : 작동 정지 경보 발생
            /// </summary>
            private bool _operationStopAlarmFlag;
            /// <summary>
            /// Bit 1 (mask 0x0002). AlarmCheck does not read this flag, so it raises no alarm by
            /// itself.
            /// </summary>
            public bool OperationStopAlarmFlag
            {
                get
                {
                    return this._operationStopAlarmFlag;
                }
                private set
                {
                    this._operationStopAlarmFlag = value;
                }
            }

            /// <summary>
            /// 작동계속 경보 발생 Flag
            /// 0 : 정상
            /// 1 : 작동 계속 경보 발생
            /// </summary>
            private bool _operationContinuedAlarmFlag;
            /// <summary>
            /// Bit 2 (mask 0x0004). AlarmCheck does not read this flag.
            /// </summary>
            public bool OperationContinuedAlarmFlag
            {
                get
                {
                    return this._operationContinuedAlarmFlag;
                }
                private set
                {
                    this._operationContinuedAlarmFlag = value;
                }
            }

            /// <summary>
            /// 내부자리 / 장비 구조상 미사용
            /// </summary>
            private bool _reserve3;
            /// <summary>
            /// Bit 3 (mask 0x0008). It is stored but not read anywhere in this class.
            /// </summary>
            public bool Reserve3
            {
                get
                {
                    return this._reserve3;
                }
                private set
                {
                    this._reserve3 = value;
                }
            }

            /// <summary>
            ///  압력단위
            ///  0 : MPa
            ///  1 : kPa
            /// </summary>
            private bool _pressUnitFlag;
            /// <summary>
            /// Bit 4 (mask 0x0010). It gives the unit of CirculatingFluidDischargePressure.
            /// </summary>
            public bool PressUnitFlag
            {
                get
                {
                    return this._pressUnitFlag;
                }
                private set
                {
                    this._pressUnitFlag = value;
                }
            }

            /// <summary>
            /// 원격 상태 Flag
            /// 0 : 정지
            /// 1 : 작동
            /// </summary>
            private bool _remoteStatusFlag;
            /// <summary>
            /// Bit 5 (mask 0x0020).
            /// </summary>
            public bool RemoteStatusFlag
            {
                get
                {
                    return this._remoteStatusFlag;
                }
                private set
                {
                    this._remoteStatusFlag = value;
                }
            }

            /// <summary>
            /// 내부자리 / 장비 구조상 미사용
            /// </summary>
            private bool _reserve6;
            /// <summary>
            /// Reserve6, Reserve7 and Reserve8 take bits 6, 7 and 8 (masks 0x0040, 0x0080, 0x0100).
            /// They are stored only.
            /// </summary>
            public bool Reserve6
            {
                get
                {
                    return this._reserve6;
                }
                private set
                {
                    this._reserve6 = value;
                }
            }

            /// <summary>
            /// 내부자리 / 장비 구조상 미사용
            /// </summary>
            private bool _reserve7;
            public bool Reserve7
            {
                get
                {
                    return this._reserve7;
                }
                private set
                {
                    this._reserve7 = value;
                }
            }

            /// <summary>
            /// 내부자리 / 장비 구조상 미사용
            /// </summary>
            private bool _reserve8;
            public bool Reserve8
            {
                get
                {
                    return this._reserve8;
                }
                private set
                {
                    this._reserve8 = value;
                }
            }

            private bool _completionOfPreparationFlag;
            /// <summary>
            /// Bit 9 (mask 0x0200) of status register 4.
            /// </summary>
            public bool CompletionOfPreparationFlag
            {
                get
                {
                    return this._completionOfPreparationFlag;
                }
                private set
                {
                    this._completionOfPreparationFlag = value;
                }
            }

            /// <summary>
            /// 온도단위
            /// 0 : ℃
            /// 1 : ℉
            /// </summary>
            private bool _temperatureUnitFlag;
            /// <summary>
            /// Bit 10 (mask 0x0400). It gives the unit of the two temperature properties, which are
            /// not converted.
            /// </summary>
            public bool TemperatureUnitFlag
            {
                get
                {
                    return this._temperatureUnitFlag;
                }
                private set
                {
                    this._temperatureUnitFlag = value;
                }
            }

            /// <summary>
            /// Run 예약
            /// 0 : Send
            /// 1 : Receive
            /// </summary>
            private bool _runTimerFlag;
            /// <summary>
            /// Bit 11 (mask 0x0800).
            /// </summary>
            public bool RunTimerFlag
            {
                get
                {
                    return this._runTimerFlag;
                }
                private set
                {
                    this._runTimerFlag = value;
                }
            }

            /// <summary>
            /// Stop 예약
            /// 0 : Send
            /// 1 : Receive
            /// </summary>
            private bool _stopTimerFlag;
            /// <summary>
            /// Bit 12 (mask 0x1000).
            /// </summary>
            public bool StopTimerFlag
            {
                get
                {
                    return this._stopTimerFlag;
                }
                private set
                {
                    this._stopTimerFlag = value;
                }
            }
            
            /// <summary>
            /// 정전 후 리셋 FLAG
            /// 0 : 리셋해제
            /// 1 : 리셋설정
            /// </summary>
            private bool _resetAfterPowerFailureFlag;
            /// <summary>
            /// Bit 13 (mask 0x2000).
            /// </summary>
            public bool ResetAfterPowerFailureFlag
            {
                get
                {
                    return this._resetAfterPowerFailureFlag;
                }
                private set
                {
                    this._resetAfterPowerFailureFlag = value;
                }
            }

            /// <summary>
            /// AntiFREEZING FLAG
            /// 0 : AntiFreezing 작동 OFF
            /// 1 : AntiFreezing 작동 ON
            /// </summary>
            private bool _antiFreezingFlag;
            /// <summary>
            /// Bit 14 (mask 0x4000).
            /// </summary>
            public bool AntiFreezingFlag
            {
                get
                {
                    return this._antiFreezingFlag;
                }
                private set
                {
                    this._antiFreezingFlag = value;
                }
            }

            /// <summary>
            /// Automatic Fluid Filling
            /// 0 : Automatic Fluid Filling OFF
            /// 1 : Automatic Fluid Filling ON
            /// </summary>
            private bool _automaticFluidFillingFlag;
            /// <summary>
            /// Bit 15 (mask 0x8000), the top bit of the 16-bit register.
            /// </summary>
            public bool AutomaticFluidFillingFlag
            {
                get
                {
                    return this._automaticFluidFillingFlag;
                }
                private set
                {
                    this._automaticFluidFillingFlag = value;
                }
            }

            /// <summary>
            /// Expects the bytes of the register value in little-endian order, as the
            /// SetStatusFlag1 helper produces them. Example: "8001" parses to 32769, which gives
            /// bytes 01 80 00 00, which sets indices 0 and 15, so RunFlag and
            /// AutomaticFluidFillingFlag become true and every other flag becomes false.
            /// </summary>
            public void SetData(byte[] bytes)
            {
                // BitArray numbers bits by byte, least significant bit first: index = byteIndex *
                // 8 + bitInByte. With the little-endian bytes from BitConverter.GetBytes(int),
                // which uses machine byte order (little-endian on x86/x64), index i equals bit i
                // of the register value.
                var statusFlag = new System.Collections.BitArray(bytes);

                // Fewer than 16 bits, for example a single byte giving 8, returns without touching
                // anything, so the previous poll's values remain. The Set* helpers always pass 4
                // bytes (32 bits). Bits 16–31 are then zero because the hex field is at most FFFF,
                // and they are not read.
                if (statusFlag.Length < 16)
                    return;

                // Copies the raw bits first, going through the Datas getter, which allocates the
                // array on first use.
                for (int i = 0; i < 16; i++)
                {
                    this.Datas[i] = statusFlag[i];
                }

                // The named properties mirror Datas one to one in bit order. If the device's bit
                // map changes, both this list and AlarmCheck need the same change.
                this.RunFlag = statusFlag[0];
                this.OperationStopAlarmFlag = statusFlag[1];
                this.OperationContinuedAlarmFlag = statusFlag[2];
                this.Reserve3 = statusFlag[3];
                this.PressUnitFlag = statusFlag[4];
                this.RemoteStatusFlag = statusFlag[5];
                this.Reserve6 = statusFlag[6];
                this.Reserve7 = statusFlag[7];
                this.Reserve8 = statusFlag[8];
                this.CompletionOfPreparationFlag = statusFlag[9];
                this.TemperatureUnitFlag = statusFlag[10];
                this.RunTimerFlag = statusFlag[11];
                this.StopTimerFlag = statusFlag[12];
                this.ResetAfterPowerFailureFlag = statusFlag[13];
                this.AntiFreezingFlag = statusFlag[14];
                this.AutomaticFluidFillingFlag = statusFlag[15];
            }
        }

        /// <summary>
        /// Decodes alarm register 5 (reply offset 26). Every property except Reserve13 has an alarm
        /// code that AlarmCheck raises while the property is true, AL_0400 through AL_0414 in bit
        /// order.
        /// </summary>
        public struct AlarmFlag1
        {
            private bool[] _datas;
            /// <summary>
            /// Lazily allocated like StatusFlag1.Datas, with the same value-type rule: the array
            /// belongs to whichever instance first called the getter.
            /// </summary>
            public bool[] Datas
            {
                get
                {
                    if (this._datas == null)
                    {
                        this._datas = new bool[16];
                    }

                    return this._datas;
                }
                private set
                {
                    this._datas = value;
                }
            }

            /// <summary>
            /// [0x0100 : 0'b]
            /// 탱크 저수위 경보 상태 Flag
            /// </summary>
            private bool _lowLevelInTank;
            /// <summary>
            /// Bit 0 (mask 0x0001). It raises AL_0400.
            /// </summary>
            public bool LowLevelInTank
            {
                get
                {
                    return this._lowLevelInTank;
                }
                private set
                {
                    this._lowLevelInTank = value;
                }
            }

            /// <summary>
            /// [0x0100 : 1'b]
            /// 순환액 토출 온도 상한 경보 Flag
            /// </summary>
            private bool _highCirculatingFluidDischargeTemp;
            /// <summary>
            /// Bit 1 (mask 0x0002). It raises AL_0401.
            /// </summary>
            public bool HighCirculatingFluidDischargeTemp
            {
                get
                {
                    return this._highCirculatingFluidDischargeTemp;
                }
                private set
                {
                    this._highCirculatingFluidDischargeTemp = value;
                }
            }

            /// <summary>
            /// 순환액 토출 온도의 상한 이력
            /// </summary>
            private bool _circulatingFluidDischargeTempRise;
            /// <summary>
            /// Bit 2 (mask 0x0004). It raises AL_0402.
            /// </summary>
            public bool CirculatingFluidDischargeTempRise
            {
                get
                {
                    return this._circulatingFluidDischargeTempRise;
                }
                private set
                {
                    this._circulatingFluidDischargeTempRise = value;
                }
            }

            /// <summary>
            /// 순환액 토출 온도의 상하 이력
            /// </summary>
            private bool _circulatingFluidDischargeTempDrop;
            /// <summary>
            /// Bit 3 (mask 0x0008). It raises AL_0403.
            /// </summary>
            public bool CirculatingFluidDischargeTempDrop
            {
                get
                {
                    return this._circulatingFluidDischargeTempDrop;
                }
                private set
                {
                    this._circulatingFluidDischargeTempDrop = value;
                }
            }

            /// <summary>
            /// [0x0100 : 4'b]
            /// 순환액 회수 온도 상한 경보 Flag
            /// </summary>
            private bool _highCirculatingFluidReturnTemp;
            /// <summary>
            /// Bit 4 (mask 0x0010). It raises AL_0404.
            /// </summary>
            public bool HighCirculatingFluidReturnTemp
            {
                get
                {
                    return this._highCirculatingFluidReturnTemp;
                }
                private set
                {
                    this._highCirculatingFluidReturnTemp = value;
                }
            }

            /// <summary>
            /// [0x0100 : 5'b]
            /// 순환액 토출 압력 상한 경보 Flag
            /// </summary>
            private bool _highCirculatingFluidDischargePressure;
            /// <summary>
            /// Bit 5 (mask 0x0020). It raises AL_0405.
            /// </summary>
            public bool HighCirculatingFluidDischargePressure
            {
                get
                {
                    return this._highCirculatingFluidDischargePressure;
                }
                private set
                {
                    this._highCirculatingFluidDischargePressure = value;
                }
            }

            /// <summary>
            /// [0x0100 : 6'b]
            /// 순환 펌프 이상 운전 경보 Flag
            /// </summary>
            private bool _abnormalPumpOperation;
            /// <summary>
            /// Bit 6 (mask 0x0040). It raises AL_0406.
            /// </summary>
            public bool AbnormalPumpOperation
            {
                get
                {
                    return this._abnormalPumpOperation;
                }
                private set
                {
                    this._abnormalPumpOperation = value;
                }
            }

            /// <summary>
            /// [0x0100 : 7'b]
            /// 토출압력의 상한 이력
            /// </summary>
            private bool _circulatingFluidDischargePressureRise;
            /// <summary>
            /// Bit 7 (mask 0x0080). It raises AL_0407.
            /// </summary>
            public bool CirculatingFluidDischargePressureRise
            {
                get
                {
                    return this._circulatingFluidDischargePressureRise;
                }
                private set
                {
                    this._circulatingFluidDischargePressureRise = value;
                }
            }

            /// <summary>
            /// [0x0100 : 8'b]
            /// 토출압력의 하한 이력
            /// </summary>
            private bool _circulatingFluidDischargePressureDrop;
            /// <summary>
            /// Bit 8 (mask 0x0100). It raises AL_0408.
            /// </summary>
            public bool CirculatingFluidDischargePressureDrop
            {
                get
                {
                    return this._circulatingFluidDischargePressureDrop;
                }
                private set
                {
                    this._circulatingFluidDischargePressureDrop = value;
                }
            }

            /// <summary>
            /// 압축기 흡입 온도 상한
            /// </summary>
            private bool _highCompressorIntakeTemp;
            /// <summary>
            /// Bit 9 (mask 0x0200). It raises AL_0409.
            /// </summary>
            public bool HighCompressorIntakeTemp
            {
                get
                {
                    return this._highCompressorIntakeTemp;
                }
                private set
                {
                    this._highCompressorIntakeTemp = value;
                }
            }

            /// <summary>
            /// 압축기 흡입 온도 하한
            /// </summary>
            private bool _lowCompressorIntakeTemp;
            /// <summary>
            /// Bit 10 (mask 0x0400). It raises AL_0410.
            /// </summary>
            public bool LowCompressorIntakeTemp
            {
                get
                {
                    return this._lowCompressorIntakeTemp;
                }
                private set
                {
                    this._lowCompressorIntakeTemp = value;
                }
            }

            /// <summary>
            /// [0x0100 : B'b]
            /// 저과열 온도 경보 Flag
            /// </summary>
            private bool _lowSuperHeatTemperature;
            /// <summary>
            /// Bit 11 (mask 0x0800). It raises AL_0411.
            /// </summary>
            public bool LowSuperHeatTemperature
            {
                get
                {
                    return this._lowSuperHeatTemperature;
                }
                private set
                {
                    this._lowSuperHeatTemperature = value;
                }
            }

            /// <summary>
            /// [0x0100 : C'b]
            /// 압축기 토출 상한 경보 Flag
            /// </summary>
            private bool _highCompressorDischargePressure;
            /// <summary>
            /// Bit 12 (mask 0x1000). It raises AL_0412.
            /// </summary>
            public bool HighCompressorDischargePressure
            {
                get
                {
                    return this._highCompressorDischargePressure;
                }
                private set
                {
                    this._highCompressorDischargePressure = value;
                }
            }

            /// <summary>
            /// 내부용 Reserve / 장비 구조상 미사용
            /// </summary>
            private bool _reserve13;
            /// <summary>
            /// Bit 13 (mask 0x2000). It is stored only, and AlarmCheck skips it.
            /// </summary>
            public bool Reserve13
            {
                get
                {
                    return this._reserve13;
                }
                private set
                {
                    this._reserve13 = value;
                }
            }

            /// <summary>
            /// 냉매 회로 H압력하한,
            /// 냉매압력하한값상승
            /// </summary>
            private bool _refrigerantCircuitHighPressureDrop;
            /// <summary>
            /// Bit 14 (mask 0x4000). It raises AL_0413.
            /// </summary>
            public bool RefrigerantCircuitHighPressureDrop
            {
                get
                {
                    return this._refrigerantCircuitHighPressureDrop;
                }
                private set
                {
                    this._refrigerantCircuitHighPressureDrop = value;
                }
            }

            /// <summary>
            /// 냉매 회로 L압력상한,
            /// 냉매압력상한값상승,
            /// (냉매회로 고압이상,
            /// 냉각사이클12패럴지고압상한
            /// </summary>
            private bool _refrigerantCircuitLowPressureRise;
            /// <summary>
            /// Bit 15 (mask 0x8000). It raises AL_0414.
            /// </summary>
            public bool RefrigerantCircuitLowPressureRise
            {
                get
                {
                    return this._refrigerantCircuitLowPressureRise;
                }
                private set
                {
                    this._refrigerantCircuitLowPressureRise = value;
                }
            }

            /// <summary>
            /// Same decoding as StatusFlag1.SetData. The only difference is that it allocates
            /// _datas itself and writes the field directly instead of going through the Datas
            /// getter, which has the same effect.
            /// </summary>
            public void SetData(byte[] bytes)
            {
                if (this._datas == null)
                {
                    this._datas = new bool[16];
                }

                var statusFlag = new System.Collections.BitArray(bytes);

                // Short input leaves the previous alarm bits in place. AlarmCheck would then raise
                // the same codes again from the stale values.
                if (statusFlag.Length < 16)
                    return;

                for (int i = 0; i < 16; i++)
                {
                    this._datas[i] = statusFlag[i];
                }

                this.LowLevelInTank = statusFlag[0];
                this.HighCirculatingFluidDischargeTemp = statusFlag[1];
                this.CirculatingFluidDischargeTempRise = statusFlag[2];
                this.CirculatingFluidDischargeTempDrop = statusFlag[3];
                this.HighCirculatingFluidReturnTemp = statusFlag[4];
                this.HighCirculatingFluidDischargePressure = statusFlag[5];
                this.AbnormalPumpOperation = statusFlag[6];
                this.CirculatingFluidDischargePressureRise = statusFlag[7];
                this.CirculatingFluidDischargePressureDrop = statusFlag[8];
                this.HighCompressorIntakeTemp = statusFlag[9];
                this.LowCompressorIntakeTemp = statusFlag[10];
                this.LowSuperHeatTemperature = statusFlag[11];
                this.HighCompressorDischargePressure = statusFlag[12];
                this.Reserve13 = statusFlag[13];
                this.RefrigerantCircuitHighPressureDrop = statusFlag[14];
                this.RefrigerantCircuitLowPressureRise = statusFlag[15];
            }
        }

        /// <summary>
        /// Decodes alarm register 6 (reply offset 30). All 16 bits map to alarms, AL_0415 for bit 0
        /// through AL_0430 for bit 15, each raised while its bit is true.
        /// </summary>
        public struct AlarmFlag2
        {
            private bool[] _datas;
            /// <summary>
            /// Lazily allocated like the other structs' Datas, with the same value-type rule.
            /// </summary>
            public bool[] Datas
            {
                get
                {
                    if (this._datas == null)
                    {
                        this._datas = new bool[16];
                    }

                    return this._datas;
                }
                private set
                {
                    this._datas = value;
                }
            }

            /// <summary>
            /// [0x0102 : 0'b]
            /// 냉매압력의하한및냉매압력의하한이력
            /// </summary>
            private bool _refrigerantCircuitLowPressureDrop;
            /// <summary>
            /// Bit 0 (mask 0x0001). It raises AL_0415.
            /// </summary>
            public bool RefrigerantCircuitLowPressureDrop
            {
                get
                {
                    return this._refrigerantCircuitLowPressureDrop;
                }
                private set
                {
                    this._refrigerantCircuitLowPressureDrop = value;
                }
            }

            /// <summary>
            /// [0x0102 : 1'b]
            /// 냉각사이클11압축기과부하,
            /// 냉각사이클12압축기OL,
            /// 냉매과부하
            /// </summary>
            private bool _compressorOverload;
            /// <summary>
            /// Bit 1 (mask 0x0002). It raises AL_0416.
            /// </summary>
            public bool CompressorOverload
            {
                get
                {
                    return this._compressorOverload;
                }
                private set
                {
                    this._compressorOverload = value;
                }
            }

            /// <summary>
            /// [0x0102 : 2'b]
            /// 통신이상,
            /// 상위 CPU와의 통신 이상
            /// </summary>
            private bool _communicationError;
            /// <summary>
            /// Bit 2 (mask 0x0004). It raises AL_0417. This is a flag reported by the chiller
            /// itself, separate from the AL_0061 disconnect alarm raised by the polling loop.
            /// </summary>
            public bool CommunicationError
            {
                get
                {
                    return this._communicationError;
                }
                private set
                {
                    this._communicationError = value;
                }
            }

            /// <summary>
            /// [0x0102 : 3'b]
            /// 메모리 오류
            /// </summary>
            private bool _memoryError;
            /// <summary>
            /// Bit 3 (mask 0x0008). It raises AL_0418.
            /// </summary>
            public bool MemoryError
            {
                get
                {
                    return this._memoryError;
                }
                private set
                {
                    this._memoryError = value;
                }
            }

            /// <summary>
            /// [0x0102 : 4'b]
            /// 제어DC라인ヒュー지,제어DC라인퓨즈체크,
            /// 부하충전CPU,제어계퓨즈체크,
            /// 부하충전CPU상승
            /// </summary>
            private bool _dcLineFuseCut;
            /// <summary>
            /// Bit 4 (mask 0x0010). It raises AL_0419.
            /// </summary>
            public bool DcLineFuseCut
            {
                get
                {
                    return this._dcLineFuseCut;
                }
                private set
                {
                    this._dcLineFuseCut = value;
                }
            }

            /// <summary>
            /// [0x0102 : 5'b]
            /// 순환액 토출 온도 센서 불량
            /// </summary>
            private bool _circulatingFluidDischargeTempSensorFailure;
            /// <summary>
            /// Bit 5 (mask 0x0020). It raises AL_0420.
            /// </summary>
            public bool CirculatingFluidDischargeTempSensorFailure
            {
                get
                {
                    return this._circulatingFluidDischargeTempSensorFailure;
                }
                private set
                {
                    this._circulatingFluidDischargeTempSensorFailure = value;
                }
            }

            /// <summary>
            /// [0x0102 : 6'b]
            /// 순환액 회수 온도 센서 불량
            /// </summary>
            private bool _circulatingFluidReturnTempSensorFailure;
            /// <summary>
            /// Bit 6 (mask 0x0040). It raises AL_0421.
            /// </summary>
            public bool CirculatingFluidReturnTempSensorFailure
            {
                get
                {
                    return this._circulatingFluidReturnTempSensorFailure;
                }
                private set
                {
                    this._circulatingFluidReturnTempSensorFailure = value;
                }
            }

            /// <summary>
            /// [0x0102 : 7'b]
            /// 압축기 흡입 온도 센서 불량
            /// </summary>
            private bool _compressorIntankTempSensorFailure;
            /// <summary>
            /// Bit 7 (mask 0x0080). It raises AL_0422.
            /// </summary>
            public bool CompressorIntankTempSensorFailure
            {
                get
                {
                    return this._compressorIntankTempSensorFailure;
                }
                private set
                {
                    this._compressorIntankTempSensorFailure = value;
                }
            }

            /// <summary>
            /// [0x0102 : 8'b]
            /// 순환액 토출 압력 센서 불량
            /// </summary>
            private bool _circulatingFluidDischargePressureSensorFailure;
            /// <summary>
            /// Bit 8 (mask 0x0100). It raises AL_0423.
            /// </summary>
            public bool CirculatingFluidDischargePressureSensorFailure
            {
                get
                {
                    return this._circulatingFluidDischargePressureSensorFailure;
                }
                private set
                {
                    this._circulatingFluidDischargePressureSensorFailure = value;
                }
            }

            /// <summary>
            /// [0x0102 : 9'b]
            /// 압축기 토출 압력 센서 불량
            /// </summary>
            private bool _compressorDischargePressureSensorFailure;
            /// <summary>
            /// Bit 9 (mask 0x0200). It raises AL_0424.
            /// </summary>
            public bool CompressorDischargePressureSensorFailure
            {
                get
                {
                    return this._compressorDischargePressureSensorFailure;
                }
                private set
                {
                    this._compressorDischargePressureSensorFailure = value;
                }
            }

            /// <summary>
            /// [0x0102 : A'b]
            /// 압축기 흡입 압력 센서 불량
            /// </summary>
            private bool _compressorIntankPressureSensorFailure;
            /// <summary>
            /// Bit 10 (mask 0x0400). It raises AL_0425.
            /// </summary>
            public bool CompressorIntankPressureSensorFailure
            {
                get
                {
                    return this._compressorIntankPressureSensorFailure;
                }
                private set
                {
                    this._compressorIntankPressureSensorFailure = value;
                }
            }

            /// <summary>
            /// [0x0102 : B'b]
            /// 펌프 점검
            /// </summary>
            private bool _maintenanceOfPump;
            /// <summary>
            /// Bit 11 (mask 0x0800). It raises AL_0426.
            /// </summary>
            public bool MaintenanceOfPump
            {
                get
                {
                    return this._maintenanceOfPump;
                }
                private set
                {
                    this._maintenanceOfPump = value;
                }
            }

            /// <summary>
            /// [0x0102 : C'b]
            /// 냉각팬 모터 점검
            /// </summary>
            private bool _maintenanceOfFanMotor;
            /// <summary>
            /// Bit 12 (mask 0x1000). It raises AL_0427.
            /// </summary>
            public bool MaintenanceOfFanMotor
            {
                get
                {
                    return this._maintenanceOfFanMotor;
                }
                private set
                {
                    this._maintenanceOfFanMotor = value;
                }
            }

            /// <summary>
            /// [0x0102 : D'b]
            /// 압축기 점검
            /// </summary>
            private bool _maintenanceOfCompressor;
            /// <summary>
            /// Bit 13 (mask 0x2000). It raises AL_0428.
            /// </summary>
            public bool MaintenanceOfCompressor
            {
                get
                {
                    return this._maintenanceOfCompressor;
                }
                private set
                {
                    this._maintenanceOfCompressor = value;
                }
            }

            /// <summary>
            /// [0x0102 : E'b]
            /// 콘택트 입력 1 신호 감지 경보
            /// </summary>
            private bool _contactInput1SignalDetectionAlarm;
            /// <summary>
            /// Bit 14 (mask 0x4000). It raises AL_0429.
            /// </summary>
            public bool ContactInput1SignalDetectionAlarm
            {
                get
                {
                    return this._contactInput1SignalDetectionAlarm;
                }
                private set
                {
                    this._contactInput1SignalDetectionAlarm = value;
                }
            }

            /// <summary>
            /// [0x0102 : F'b]
            /// 콘택트 입력 2 신호 감지 경보
            /// </summary>
            private bool _contactInput2SignalDetectionAlarm;
            /// <summary>
            /// Bit 15 (mask 0x8000). It raises AL_0430.
            /// </summary>
            public bool ContactInput2SignalDetectionAlarm
            {
                get
                {
                    return this._contactInput2SignalDetectionAlarm;
                }
                private set
                {
                    this._contactInput2SignalDetectionAlarm = value;
                }
            }

            /// <summary>
            /// Same bit decoding as StatusFlag1.SetData. For example, "0005" sets
            /// RefrigerantCircuitLowPressureDrop (bit 0) and MemoryError (bit 2).
            /// </summary>
            public void SetData(byte[] bytes)
            {
                var statusFlag = new System.Collections.BitArray(bytes);

                if (statusFlag.Length < 16)
                    return;

                for (int i = 0; i < 16; i++)
                {
                    this.Datas[i] = statusFlag[i];
                }

                this.RefrigerantCircuitLowPressureDrop = statusFlag[0];
                this.CompressorOverload = statusFlag[1];
                this.CommunicationError = statusFlag[2];
                this.MemoryError = statusFlag[3];
                this.DcLineFuseCut = statusFlag[4];
                this.CirculatingFluidDischargeTempSensorFailure = statusFlag[5];
                this.CirculatingFluidReturnTempSensorFailure = statusFlag[6];
                this.CompressorIntankTempSensorFailure = statusFlag[7];
                this.CirculatingFluidDischargePressureSensorFailure = statusFlag[8];
                this.CompressorDischargePressureSensorFailure = statusFlag[9];
                this.CompressorIntankPressureSensorFailure = statusFlag[10];
                this.MaintenanceOfPump = statusFlag[11];
                this.MaintenanceOfFanMotor = statusFlag[12];
                this.MaintenanceOfCompressor = statusFlag[13];
                this.ContactInput1SignalDetectionAlarm = statusFlag[14];
                this.ContactInput2SignalDetectionAlarm = statusFlag[15];
            }
        }

        /// <summary>
        /// Decodes alarm register 7 (reply offset 34). Only bits 0–3 lead to alarms (AL_0431 to
        /// AL_0434). Bits 4–15 are kept in Datas and Reserve4..Reserve15 only.
        /// </summary>
        public struct AlarmFlag3
        {
            private bool[] _datas;
            /// <summary>
            /// Lazily allocated like the other structs' Datas.
            /// </summary>
            public bool[] Datas
            {
                get
                {
                    if (this._datas == null)
                    {
                        this._datas = new bool[16];
                    }

                    return this._datas;
                }
                private set
                {
                    this._datas = value;
                }
            }

            /// <summary>
            /// Bit 0 (mask 0x0001). It raises AL_0431.
            /// </summary>
            private bool _waterLeakage;
            public bool WaterLeakage
            {
                get
                {
                    return this._waterLeakage;
                }
                private set
                {
                    this._waterLeakage = value;
                }
            }

            /// <summary>
            /// [0x0103 : 1'b]
            /// 전기비저항 또는 전기전도율 상한 경보
            /// </summary>
            private bool _electricResistivityConductivityLevelRise;
            /// <summary>
            /// Bit 1 (mask 0x0002). It raises AL_0432.
            /// </summary>
            public bool ElectricResistivityConductivityLevelRise
            {
                get
                {
                    return this._electricResistivityConductivityLevelRise;
                }
                private set
                {
                    this._electricResistivityConductivityLevelRise = value;
                }
            }

            /// <summary>
            /// [0x0103 : 2'b]
            /// 전기비저항 또는 전기전도율 하한 경보
            /// </summary>
            private bool _electricResistivityConductivityLevelDrop;
            /// <summary>
            /// Bit 2 (mask 0x0004). It raises AL_0433.
            /// </summary>
            public bool ElectricResistivityConductivityLevelDrop
            {
                get
                {
                    return this._electricResistivityConductivityLevelDrop;
                }
                private set
                {
                    this._electricResistivityConductivityLevelDrop = value;
                }
            }

            /// <summary>
            /// [0x0103 : 3'b]
            /// 전기비저항 또는 전기전도율 센서 불량
            /// </summary>
            private bool _electricResistivityConductivitySensorError;
            /// <summary>
            /// Bit 3 (mask 0x0008). It raises AL_0434.
            /// </summary>
            public bool ElectricResistivityConductivitySensorError
            {
                get
                {
                    return this._electricResistivityConductivitySensorError;
                }
                private set
                {
                    this._electricResistivityConductivitySensorError = value;
                }
            }
            /// <summary>
            /// Reserve4 through Reserve15 hold bits 4 to 15 (masks 0x0010 to 0x8000). AlarmCheck
            /// does not read them.
            /// </summary>
            private bool _reserve4;
            public bool Reserve4
            {
                get
                {
                    return this._reserve4;
                }
                private set
                {
                    this._reserve4 = value;
                }
            }
            private bool _reserve5;
            public bool Reserve5
            {
                get
                {
                    return this._reserve5;
                }
                private set
                {
                    this._reserve5 = value;
                }
            }
            private bool _reserve6;
            public bool Reserve6
            {
                get
                {
                    return this._reserve6;
                }
                private set
                {
                    this._reserve6 = value;
                }
            }
            private bool _reserve7;
            public bool Reserve7
            {
                get
                {
                    return this._reserve7;
                }
                private set
                {
                    this._reserve7 = value;
                }
            }
            private bool _reserve8;
            public bool Reserve8
            {
                get
                {
                    return this._reserve8;
                }
                private set
                {
                    this._reserve8 = value;
                }
            }
            private bool _reserve9;
            public bool Reserve9
            {
                get
                {
                    return this._reserve9;
                }
                private set
                {
                    this._reserve9 = value;
                }
            }
            private bool _reserve10;
            public bool Reserve10
            {
                get
                {
                    return this._reserve10;
                }
                private set
                {
                    this._reserve10 = value;
                }
            }
            private bool _reserve11;
            public bool Reserve11
            {
                get
                {
                    return this._reserve11;
                }
                private set
                {
                    this._reserve11 = value;
                }
            }
            private bool _reserve12;
            public bool Reserve12
            {
                get
                {
                    return this._reserve12;
                }
                private set
                {
                    this._reserve12 = value;
                }
            }
            private bool _reserve13;
            public bool Reserve13
            {
                get
                {
                    return this._reserve13;
                }
                private set
                {
                    this._reserve13 = value;
                }
            }
            private bool _reserve14;
            public bool Reserve14
            {
                get
                {
                    return this._reserve14;
                }
                private set
                {
                    this._reserve14 = value;
                }
            }
            private bool _reserve15;
            public bool Reserve15
            {
                get
                {
                    return this._reserve15;
                }
                private set
                {
                    this._reserve15 = value;
                }
            }

            /// <summary>
            /// Same decoding as the other SetData methods. For example, "0009" sets WaterLeakage
            /// (bit 0) and ElectricResistivityConductivitySensorError (bit 3).
            /// </summary>
            public void SetData(byte[] bytes)
            {
                var statusFlag = new System.Collections.BitArray(bytes);

                if (statusFlag.Length < 16)
                    return;

                for (int i = 0; i < 16; i++)
                {
                    this.Datas[i] = statusFlag[i];
                }

                this.WaterLeakage = statusFlag[0];
                this.ElectricResistivityConductivityLevelRise = statusFlag[1];
                this.ElectricResistivityConductivityLevelDrop = statusFlag[2];
                this.ElectricResistivityConductivitySensorError = statusFlag[3];
                this.Reserve4 = statusFlag[4];
                this.Reserve5 = statusFlag[5];
                this.Reserve6 = statusFlag[6];
                this.Reserve7 = statusFlag[7];
                this.Reserve8 = statusFlag[8];
                this.Reserve9 = statusFlag[9];
                this.Reserve10 = statusFlag[10];
                this.Reserve11 = statusFlag[11];
                this.Reserve12 = statusFlag[12];
                this.Reserve13 = statusFlag[13];
                this.Reserve14 = statusFlag[14];
                this.Reserve15 = statusFlag[15];
            }
        }

        /// <summary>
        /// Decodes register 9 (reply offset 42). Only bits 0 and 1 have named meanings. Nothing in
        /// this class reads this struct after SetData, so it is exposed purely for callers.
        /// </summary>
        public struct StatusFlag2
        {
            private bool[] _datas;
            /// <summary>
            /// Lazily allocated like the other structs' Datas.
            /// </summary>
            public bool[] Datas
            {
                get
                {
                    if (this._datas == null)
                    {
                        this._datas = new bool[16];
                    }

                    return this._datas;
                }
                private set
                {
                    this._datas = value;
                }
            }

            /// <summary>
            /// [0x0110 : 0'b]
            /// 전기비저항 또는 전기전도율 측정값 설정
            /// </summary>
            private bool _electricResistivityConductivitySettingFlag1;
            /// <summary>
            /// Bit 0 (mask 0x0001) of register 9.
            /// </summary>
            public bool ElectricResistivityConductivitySettingFlag1
            {
                get
                {
                    return this._electricResistivityConductivitySettingFlag1;
                }
                private set
                {
                    this._electricResistivityConductivitySettingFlag1 = value;
                }
            }

            /// <summary>
            /// [0x0110 : 1'b]
            /// 전기비저항 또는 전기전도율 측정값 설정
            /// </summary>
            private bool _electricResistivityConductivitySettingFlag2;
            /// <summary>
            /// Bit 1 (mask 0x0002) of register 9. Together with Flag1 it gives four combinations,
            /// 00 to 11.
            /// </summary>
            public bool ElectricResistivityConductivitySettingFlag2
            {
                get
                {
                    return this._electricResistivityConductivitySettingFlag2;
                }
                private set
                {
                    this._electricResistivityConductivitySettingFlag2 = value;
                }
            }

            /// <summary>
            /// Reserve2 through Reserve15 hold bits 2 to 15 (masks 0x0004 to 0x8000) and are stored
            /// only.
            /// </summary>
            private bool _reserve2;
            public bool Reserve2
            {
                get
                {
                    return this._reserve2;
                }
                private set
                {
                    this._reserve2 = value;
                }
            }
            private bool _reserve3;
            public bool Reserve3
            {
                get
                {
                    return this._reserve3;
                }
                private set
                {
                    this._reserve3 = value;
                }
            }
            private bool _reserve4;
            public bool Reserve4
            {
                get
                {
                    return this._reserve4;
                }
                private set
                {
                    this._reserve4 = value;
                }
            }
            private bool _reserve5;
            public bool Reserve5
            {
                get
                {
                    return this._reserve5;
                }
                private set
                {
                    this._reserve5 = value;
                }
            }
            private bool _reserve6;
            public bool Reserve6
            {
                get
                {
                    return this._reserve6;
                }
                private set
                {
                    this._reserve6 = value;
                }
            }
            private bool _reserve7;
            public bool Reserve7
            {
                get
                {
                    return this._reserve7;
                }
                private set
                {
                    this._reserve7 = value;
                }
            }
            private bool _reserve8;
            public bool Reserve8
            {
                get
                {
                    return this._reserve8;
                }
                private set
                {
                    this._reserve8 = value;
                }
            }
            private bool _reserve9;
            public bool Reserve9
            {
                get
                {
                    return this._reserve9;
                }
                private set
                {
                    this._reserve9 = value;
                }
            }
            private bool _reserve10;
            public bool Reserve10
            {
                get
                {
                    return this._reserve10;
                }
                private set
                {
                    this._reserve10 = value;
                }
            }
            private bool _reserve11;
            public bool Reserve11
            {
                get
                {
                    return this._reserve11;
                }
                private set
                {
                    this._reserve11 = value;
                }
            }
            private bool _reserve12;
            public bool Reserve12
            {
                get
                {
                    return this._reserve12;
                }
                private set
                {
                    this._reserve12 = value;
                }
            }
            private bool _reserve13;
            public bool Reserve13
            {
                get
                {
                    return this._reserve13;
                }
                private set
                {
                    this._reserve13 = value;
                }
            }
            private bool _reserve14;
            public bool Reserve14
            {
                get
                {
                    return this._reserve14;
                }
                private set
                {
                    this._reserve14 = value;
                }
            }
            private bool _reserve15;
            public bool Reserve15
            {
                get
                {
                    return this._reserve15;
                }
                private set
                {
                    this._reserve15 = value;
                }
            }

            /// <summary>
            /// Same decoding as the other SetData methods. For example, "0002" sets only
            /// ElectricResistivityConductivitySettingFlag2.
            /// </summary>
            public void SetData(byte[] bytes)
            {
                var statusFlag = new System.Collections.BitArray(bytes);

                if (statusFlag.Length < 16)
                    return;

                for (int i = 0; i < 16; i++)
                {
                    this.Datas[i] = statusFlag[i];
                }

                this.ElectricResistivityConductivitySettingFlag1 = statusFlag[0];
                this.ElectricResistivityConductivitySettingFlag2 = statusFlag[1];
                this.Reserve2 = statusFlag[2];
                this.Reserve3 = statusFlag[3];
                this.Reserve4 = statusFlag[4];
                this.Reserve5 = statusFlag[5];
                this.Reserve6 = statusFlag[6];
                this.Reserve7 = statusFlag[7];
                this.Reserve8 = statusFlag[8];
                this.Reserve9 = statusFlag[9];
                this.Reserve10 = statusFlag[10];
                this.Reserve11 = statusFlag[11];
                this.Reserve12 = statusFlag[12];
                this.Reserve13 = statusFlag[13];
                this.Reserve14 = statusFlag[14];
                this.Reserve15 = statusFlag[15];
            }
        }

        /// <summary>
        /// Configures the serial link and then starts polling. Everything the thread needs,
        /// _equipment and the port settings, is assigned before the thread starts.
        /// </summary>
        public Chiller(Equipment equipment) : base("COM1")
        {
            this._equipment = equipment;
            // Replaces the port name that was passed to the base constructor, so the setting here
            // is the one in effect when the polling loop first calls Open.
            this.serialPort.PortName = "COM10";
            // 19200 baud, 7 data bits, even parity and one stop bit. This is the usual character
            // format for Modbus ASCII, which the frames built below follow.
            this.serialPort.BaudRate = 19200;
            this.serialPort.Parity = Parity.Even;
            this.serialPort.DataBits = 7;
            this.serialPort.StopBits = StopBits.One;
            // The 500 ms read timeout matches the 500 ms sleep in the polling loop.
            this.serialPort.ReadTimeout = 500;
            // ReceiveWaitSeconds and Terminator are consumed by the base class's WriteRead. The
            // frames built in Run, Stop and GetStatus also end with CR LF themselves.
            this.ReceiveWaitSeconds = 0.1;
            this.Terminator = "\r\n";

            // Uses a default Thread, which is a foreground thread. The loop, and with it the
            // process, keeps running until the equipment reports IsDisposed.
            this.t_statusUpdate = new Thread(statusUpdate);
            t_statusUpdate.Start();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this null is overwritten when the
        /// constructor creates the thread.
        /// </summary>
        private Thread t_statusUpdate = null;
        /// <summary>
        /// Polling loop that runs until the equipment is disposed. Each pass sleeps, then either
        /// polls the device or handles reconnection, and any exception inside a pass is logged so
        /// the loop continues.
        /// </summary>
        public void statusUpdate()
        {
            // IsDisposed is checked once per pass, so shutdown can take up to one sleep plus one
            // exchange before the loop ends.
            while(!this._equipment.IsDisposed)
            {
                try
                {
                    // The sleep comes first, so every path, including the continue below, is paced
                    // at 500 ms instead of spinning.
                    Thread.Sleep(500);

                    if(this.IsOpen)
                    {
                        // Order matters because AlarmCheck reads the flag structs that GetStatus
                        // fills. If GetStatus returns early on an empty reply, AlarmCheck runs on
                        // the previous poll's flags.
                        this.GetStatus();
                        this.AlarmCheck();
                    }
                    else
                    {
                        // While the disconnect alarm is still listed in OccurredAlarms, no reopen
                        // is attempted. Reconnection resumes only after that alarm has been
                        // removed from the list elsewhere.
                        if (this._equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == Alarm.AlarmCode.AL_0061_CHILLER_DISCONNECTED) == true)
                            continue;

                        // A failed Open raises AL_0061 once. Later passes then skip to the
                        // continue above until that alarm is cleared.
                        if(this.Open() == false)
                        {
                            this._equipment.alarmManager.Occur(Alarm.AlarmCode.AL_0061_CHILLER_DISCONNECTED);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches everything, including the ArgumentOutOfRangeException and
                    // FormatException that GetStatus can throw on a short or non-hex reply. Only
                    // the stack trace is logged, not the message or exception type, and the loop
                    // carries on.
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// 장비 운전 명령
        /// </summary>
        public void Run()
        {
            // Modbus ASCII "write single register" (function 06) to slave 01, register 0x000C,
            // value 0x0001. The "EC" is the LRC: 0x01+0x06+0x00+0x0C+0x00+0x01 = 0x14, and its
            // two's complement is 0xEC.
            var sRead = ":0106" + "000C" + "0001" + "EC" + "\r\n";

            var clist = this.WriteRead(sRead);
        }

        /// <summary>
        /// 장비 정지 명령
        /// </summary>
        public void Stop()
        {
            // Same frame as Run with value 0x0000. The bytes sum to 0x13, so the LRC is 0xED. Any
            // change to the slave, register or value needs the LRC recomputed in the same way.
            var sRead = ":0106" + "000C" + "0000" + "ED" + "\r\n";

            var clist = this.WriteRead(sRead);
        }

        /// <summary>
        /// 장비 상태 업데이트
        /// </summary>
        public void GetStatus()
        {
            // :01 03 0000 000D EF CR LF
            var sRead = ":01" + "03" + "0000" + "000D" + "EF" + "\r\n";

            // An empty string is treated as no reply. The method then returns before any property
            // or flag changes, so the previous poll's values stay in place.
            var recv = this.WriteRead(sRead);
            if (recv == string.Empty)
                return;

            // Removes every ':' in the reply, not just the leading one, so all offsets below count
            // from the slave address.
            recv = recv.Replace(":", "");

            // The reply layout is slave (2 hex chars), function (2) and byte count (2). For 13
            // registers the count is 13 × 2 = 26 = "1A". These three fields are sliced out and not
            // used further.
            var slaveIndex = recv.Substring(0, 2);
            var commandIndex = recv.Substring(2, 2);
            var receiveByteCount = recv.Substring(4, 2);

            // Register k sits at offset 6 + 4k: register 0 at 6, register 12 at 54, ending at
            // index 57. A reply shorter than 58 characters after the ':' removal throws here,
            // before any property is assigned.
            var circulatingFluidDischargeTemperature = recv.Substring(6, 4);
            var register1 = recv.Substring(10, 4);
            var circulatingFluidDischargePressure = recv.Substring(14, 4);
            var electricResistivity = recv.Substring(18, 4);
            var statusFlag1 = recv.Substring(22, 4); // 정지, 운전, 작동 정지 경보, 작동 계속 경보, 예약, 
            var alarmFlag1 = recv.Substring(26, 4);  // 0x0100(R), 
            var alarmFlag2 = recv.Substring(30, 4);  // 0x0102(R), 압축기 과부하, 통신 이상, 센서 불량 등
            var alarmFlag3 = recv.Substring(34, 4);  // 0x0103(R)
            var register8 = recv.Substring(38, 4);
            var statusFlag2 = recv.Substring(42, 4); // 0x0110(R), 전기비저항 또는 전기전도율 측정값 설정
            var register10 = recv.Substring(46, 4);
            var circulatingFluidSetTemperature = recv.Substring(50, 4);
            var register12 = recv.Substring(54, 4);

            // Each four-digit hex field parses to 0 through 65535 with no sign applied. A non-hex
            // character throws FormatException, which is still before any property is assigned.
            int cft = int.Parse(circulatingFluidDischargeTemperature, System.Globalization.NumberStyles.HexNumber);
            int cfp = int.Parse(circulatingFluidDischargePressure, System.Globalization.NumberStyles.HexNumber);
            int er = int.Parse(electricResistivity, System.Globalization.NumberStyles.HexNumber);
            int csfp = int.Parse(circulatingFluidSetTemperature, System.Globalization.NumberStyles.HexNumber);
            int r1 = int.Parse(register1, System.Globalization.NumberStyles.HexNumber);

            // Scale factors: temperatures and resistivity use 0.1 per count and pressure uses
            // 0.01. For example, raw 253 becomes 25.3, and raw 45 becomes 0.45 for pressure.
            this.CirculatingFluidDischargeTemperature = cft * 0.1f;
            this.CirculatingFluidDischargePressure = cfp * 0.01f;
            this.ElectricResistivity = er * 0.1f;
            this.CirculatingFluidSetTemperature = csfp * 0.1f;

            // Each helper parses its field again and passes the bytes to the matching struct
            // field. An exception in a later helper leaves the float properties and the earlier
            // structs already updated for this poll.
            this.SetStatusFlag1(statusFlag1);
            this.SetStatusFlag2(statusFlag2);
            this.SetAlarmFlag1(alarmFlag1);
            this.SetAlarmFlag2(alarmFlag2);
            this.SetAlarmFlag3(alarmFlag3);
        }

        /// <summary>
        /// Converts the hex field to an int and then to 4 bytes for SetData. For example, "0021" is
        /// 33, giving bytes 21 00 00 00, which sets RunFlag (bit 0) and RemoteStatusFlag (bit 5).
        /// </summary>
        private void SetStatusFlag1(string statusFlag1)
        {
            var value = int.Parse(statusFlag1, System.Globalization.NumberStyles.HexNumber);
            var bytes = BitConverter.GetBytes(value);
            // Calls SetData on the field itself rather than a copy, which is what lets the
            // struct's changes persist.
            this.statusFlag1.SetData(bytes);
        }

        /// <summary>
        /// Same conversion as SetStatusFlag1, applied to register 9.
        /// </summary>
        private void SetStatusFlag2(string statusFlag2)
        {
            var value = int.Parse(statusFlag2, System.Globalization.NumberStyles.HexNumber);
            var bytes = BitConverter.GetBytes(value);
            this.statusFlag2.SetData(bytes);
        }
        /// <summary>
        /// Same conversion, applied to alarm register 5.
        /// </summary>
        private void SetAlarmFlag1(string alarmFlag1)
        {
            var value = int.Parse(alarmFlag1, System.Globalization.NumberStyles.HexNumber);
            var bytes = BitConverter.GetBytes(value);
            this.alarmFlag1.SetData(bytes);
        }

        /// <summary>
        /// Same conversion, applied to alarm register 6.
        /// </summary>
        private void SetAlarmFlag2(string alarmFlag2)
        {
            var value = int.Parse(alarmFlag2, System.Globalization.NumberStyles.HexNumber);
            var bytes = BitConverter.GetBytes(value);
            this.alarmFlag2.SetData(bytes);
        }

        /// <summary>
        /// Same conversion, applied to alarm register 7.
        /// </summary>
        private void SetAlarmFlag3(string alarmFlag3)
        {
            var value = int.Parse(alarmFlag3, System.Globalization.NumberStyles.HexNumber);
            var bytes = BitConverter.GetBytes(value);
            this.alarmFlag3.SetData(bytes);
        }

        /// <summary>
        /// Turns the current alarm bits into alarm-manager calls. It runs after every poll, so
        /// Occur is called again every 500 ms for as long as a bit stays true. A bit returning to
        /// false makes no call here. Status flags and reserve bits are never examined.
        /// </summary>
        public void AlarmCheck()
        {
            // AlarmFlag1 Check
            if (this.alarmFlag1.LowLevelInTank == true)
            {
                // The AlarmFlag1 checks run in bit order and map to codes AL_0400 and up.
                // Reserve13 (bit 13) has no check, so bit 14 maps to AL_0413.
                var alarmCode = Alarm.AlarmCode.AL_0400_CHILLER_LOW_LEVEL_IN_TANK;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.HighCirculatingFluidDischargeTemp == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0401_CHILLER_HIGH_CIRCULATING_FLUID_DISCHARGE_TEMP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.CirculatingFluidDischargeTempRise == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0402_CHILLER_CIRCULATING_FLUID_DISCHARGE_TEMP_RISE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.CirculatingFluidDischargeTempDrop == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0403_CHILLER_CIRCULATING_FLUID_DISCHARGE_TEMP_DROP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if(this.alarmFlag1.HighCirculatingFluidReturnTemp == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0404_CHILLER_HIGH_CIRCULATING_FLUID_RETURN_TEMP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.HighCirculatingFluidDischargePressure == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0405_CHILLER_HIGH_CIRCULATING_FLUID_DISCHARGE_PRESSURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.AbnormalPumpOperation == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0406_CHILLER_ABNORMAL_PUMP_OPERATION;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.CirculatingFluidDischargePressureRise == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0407_CHILLER_CIRCULATING_FLUID_DISCHARGE_PRESSURE_RISE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.CirculatingFluidDischargePressureDrop == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0408_CHILLER_CIRCULATING_FLUID_DISCHARGE_PRESSURE_DROP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.HighCompressorIntakeTemp == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0409_CHILLER_HIGH_COMPRESSOR_INTANK_TEMP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.LowCompressorIntakeTemp == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0410_CHILLER_LOW_COMPRESSOR_INTANK_TEMP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.LowSuperHeatTemperature == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0411_CHILLER_LOW_SUPER_HEAT_TEMPERATURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.HighCompressorDischargePressure == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0412_CHILLER_HIGH_COMPRESSOR_DISCHARGE_PRESSURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            // This follows bit 12's check directly, because bit 13 of alarm register 5 is
            // reserved.
            if (this.alarmFlag1.RefrigerantCircuitHighPressureDrop == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0413_CHILLER_REFRIGERANT_CIRCUIT_HIGH_PRESSURE_DROP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag1.RefrigerantCircuitLowPressureRise == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0414_CHILLER_REFRIGERANT_CIRCUIT_LOW_PRESSURE_RISE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            // The AlarmFlag2 checks cover all 16 bits in order, bit 0 to AL_0415 through bit 15 to
            // AL_0430.
            if (this.alarmFlag2.RefrigerantCircuitLowPressureDrop == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0415_CHILLER_REFRIGERANT_CIRCUIT_LOW_PRESSURE_DROP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if(this.alarmFlag2.CompressorOverload == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0416_CHILLER_COMPRESSOR_OVER_LOAD;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if(this.alarmFlag2.CommunicationError == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0417_CHILLER_COMMUNICATION_ERROR;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if(this.alarmFlag2.MemoryError == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0418_CHILLER_MEMORY_ERROR;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if(this.alarmFlag2.DcLineFuseCut == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0419_CHILLER_DC_LINE_FUSE_CUT;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.CirculatingFluidDischargeTempSensorFailure == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0420_CHILLER_CIRCULATING_FLUID_DISCHARGE_TEMP_SENSOR_FAILURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.CirculatingFluidReturnTempSensorFailure == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0421_CHILLER_CIRCULATING_FLUID_TEMP_SENSOR_FAILURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.CompressorIntankTempSensorFailure == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0422_CHILLER_COMPRESSOR_INTANK_TEMP_SENSOR_FAILURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.CirculatingFluidDischargePressureSensorFailure == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0423_CHILLER_CIRCULATING_FLUID_DISCHARGE_PRESSURE_SENSOR_FAILURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.CompressorDischargePressureSensorFailure == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0424_CHILLER_COMPRESSOR_DISCHARGE_PRESSURE_SENSOR_FAILURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.CompressorIntankPressureSensorFailure == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0425_CHILLER_COMPRESSOR_INTANK_PRESSURE_SENSOR_FAILURE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.MaintenanceOfPump == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0426_CHILLER_MAINTENANCE_OF_PUMP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.MaintenanceOfFanMotor == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0427_CHILLER_MAINTENENCE_OF_FAN_MOTOR;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.MaintenanceOfCompressor == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0428_CHILLER_MAINTENENCE_OF_COMPRESSOR;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.ContactInput1SignalDetectionAlarm == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0429_CHILLER_CONTACT_INPUT_1_SIGNAL_DETECTION_ALARM;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if (this.alarmFlag2.ContactInput2SignalDetectionAlarm == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0430_CHILLER_CONTACT_INPUT_2_SIGNAL_DETECTION_ALARM;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            // The AlarmFlag3 checks cover only bits 0–3 (AL_0431 to AL_0434). Its reserve bits are
            // not checked.
            if (this.alarmFlag3.WaterLeakage == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0431_CHILLER_WATER_LEAKAGE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if(this.alarmFlag3.ElectricResistivityConductivityLevelRise == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0432_CHILLER_ELECTRIC_RESISTIVITY_COMDUCTIVITY_LEVEL_RISE;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if(this.alarmFlag3.ElectricResistivityConductivityLevelDrop == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0433_CHILLER_ELECTRIC_RESISTIVITY_COMDUCTIVITY_LEVEL_DROP;
                this._equipment.alarmManager.Occur(alarmCode);
            }

            if(this.alarmFlag3.ElectricResistivityConductivitySensorError == true)
            {
                var alarmCode = Alarm.AlarmCode.AL_0434_CHILLER_ELECTRIC_RESISTIVITY_COMDUCTIVITY_SENSOR_ERROR;
                this._equipment.alarmManager.Occur(alarmCode);
            }
        }

        public byte GetLRC(byte[] datas)
        {
            byte lrc = 0x05;
            return lrc;
        }
    }
}
