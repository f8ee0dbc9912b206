/*
 * Holds the laser scan-card settings, persists them to an XML file and drives the card through the
 * RTC5Wrap calls. Constructing with an Equipment loads Scanner.xml, or writes the current values
 * when the file is absent. Initialize then brings up the DLL, the program file and the correction
 * file, and pushes the delays and timing. Each setting push follows one pattern: open list 1,
 * queue the command, close and execute the list, then let ErrorExist read the card error word,
 * raise matching alarms and reset it. Scan geometry is given in millimetres, converted to card
 * bits into scanList, announced through the two events, and replayed by ExcuteScanList.
 */
using VALRAFEN.Base;
using VALRAFEN.Module.RTC5;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Policy;

namespace VALRAFEN.Module
{
    public delegate void ScanListAdded(Coord coord);
    public delegate void ScanListCleared();
   
    public class Scanner : XmlManager<Scanner>
    {
        Equipment _equipment;
        string _correctionFilePath;
        bool _isInitialized;
        bool _isBusy;
        /// <summary>
        /// Second output of get_status, stored unchanged by GetBusy.
        /// </summary>
        uint _isPosition;
        /// <summary>
        /// Last values read by GetEncoder.
        /// </summary>
        int _encoder0;
        int _encoder1;
        /// <summary>
        /// Encoder counts per millimetre on each axis; zero turns off the on-the-fly factor for
        /// that axis in ExcuteScanList.
        /// </summary>
        int _encoderCountPerMmX;
        int _encoderCountPerMmY;
        /// <summary>
        /// Field size in mm; zero makes BitsPerMm 0 and KFactor 1.
        /// </summary>
        double _fieldOfView;

        uint _halfPeriod;
        uint _pulseLength1;
      
        uint _timeBase;
        uint _jumpDelay;
        uint _markDelay;
        uint _polygonDelay;
        int _laserOnDelay;
        uint _laserOffDelay;

        double _xGain;
        double _yGain;
        bool _isLaserOn;

        /// <summary>
        /// Fired after each append, including every point that AddScanField adds; ScanListCleared
        /// fires after ClearScanList.
        /// </summary>
        public event ScanListAdded ScanListAdded;
        public event ScanListCleared ScanListCleared;

        public string CorrectionFilePath { get => _correctionFilePath; set => _correctionFilePath = value; }
        public bool IsInitialized { get => _isInitialized; set => _isInitialized = value; }
        public bool IsBusy { get => _isBusy; set => _isBusy = value; }
        public int Encoder0 { get => _encoder0; set => _encoder0 = value; }
        public int Encoder1 { get => _encoder1; set => _encoder1 = value; }

        public int EncoderCountPerMmX
        {
            get => _encoderCountPerMmX;
            set => _encoderCountPerMmX = value;
        }

        public int EncoderCountPerMmY
        {
            get => _encoderCountPerMmY;
            set => _encoderCountPerMmY = value;
        }

        /// <summary>
        /// BitsPerMM : 1 mm에 해당하는 비트 값을 표현
        /// </summary>
        public double BitsPerMm
        {
            get
            {
                // Half the field maps onto 2^19 bits, so FOV 100 gives 524288 / 50 = 10485.76 bits
                // per mm. FOV 0 returns 0 instead of dividing by zero, which turns every converted
                // coordinate and speed into 0.
                if (FOV == 0) return 0;
                else return Math.Pow(2, 19) / (FOV / 2);
            }
        }

        /// <summary>
        /// 실제 필드 값.
        /// </summary>
        public double FOV { get => _fieldOfView; set => _fieldOfView = value; }

        /// <summary>
        /// KFactor : 비트 길이에 따른 스캐너 움직이는 mm 단위
        /// </summary>
        public double KFactor
        {
            get
            {
                // Uses 2^20, twice BitsPerMm for the same field (FOV 100 gives 20971.52), and
                // falls back to 1 rather than 0 when FOV is 0.
                if (FOV == 0) return 1;
                else return Math.Pow(2, 20) / (FOV / 2);
            }
        }

        /// <summary>
        /// 레이저1의 총 ON 사이클에 대한 지속시간의 비율, 2147483648(=2^31)이하의 정수
        /// 수식 : (double)pulseLength / halfPeriod = (레이저 ON 시간) / (레이저 ON 시간 + 레이저 OFF 시간)
        /// </summary>
        public uint HalfPeriod
        {
            get
            {
                return _halfPeriod;
            }
            set
            {
                // Values above 2^31 are clamped to 2^31 rather than rejected.
                if (value > 2147483648) _halfPeriod = 2147483648;
                else _halfPeriod = value;
            }
        }

        /// <summary>
        /// ON,OFF 사이클을 1회 완료할때까지 레이저1 신호가 출력되는 시간, 2147483648(=2^31)이하의 정수
        /// 수식 : halfPeriod[μs] = (pulseLength1 + pulseLength2) / 64 + 5
        /// </summary>
        public uint PulseLength1
        {
            get
            {
                return _pulseLength1;
            }
            set
            {
                // Same clamp as HalfPeriod.
                if (value > 2147483648) _pulseLength1 = 2147483648;
                else _pulseLength1 = value;
            }
        }
        /// <summary>
        /// 1회 완료할때 레이저2 신호가 출력되는 시간, 2147483648(=2^31)이하의 정수
        /// 수식 : halfPeriod[μs] = (pulseLength1 + pulseLength2) / 64 + 10
        /// </summary>
        public uint PulseLength2
        {
            get { return _pulseLength1; }
          
        }
        /// <summary>
        /// 레이저 제어 신호의 유지 시간 설정
        /// timeBase[μs] = 0 → 20, 1 → 12.5, 2 → 10
        /// </summary>
        public uint TimeBase
        {
            get
            {
                return _timeBase;
            }
            // Stored without a range check and sent as the last argument of set_laser_timing.
            set
            {
                _timeBase = value;
            }
        }

        /// <summary>
        /// Jump Length가 0에서 점프 벡터까지의 점프 지연 시간
        /// </summary>
        public uint JumpDelay
        {
            get
            {
                return _jumpDelay;
            }
            set
            {
                _jumpDelay = value;
            }
        }

        /// <summary>
        /// Markt Length가 0에서 마크 벡터까지의 지연 시간.
        /// </summary>
        public uint MarkDelay
        {
            get
            {
                return _markDelay;
            }
            set
            {
                _markDelay = value;
            }
        }

        /// <summary>
        /// 폴리곤지연 레지스터에 포함된 추가 지연 시간
        /// </summary>
        public uint PolygonDelay
        {
            get
            {
                return _polygonDelay;
            }
            set
            {
                _polygonDelay = value;
            }
        }

        /// <summary>
        /// 레이저 ON 지연 시간으로 범이 편향되는 시간에 대하여 레이저의 펄스 시간. (± 16,000 μs)
        /// </summary>
        public int LaserOnDelay
        {
            get
            {
                return _laserOnDelay;
            }
            set
            {
                _laserOnDelay = value;
            }
        }

        /// <summary>
        /// 레이저 OFF 지연 시간으로 range는 -2147483648~ 2147483647(=2^31-1)이다.
        /// </summary>
        public uint LaserOffDelay
        {
            get
            {
                return _laserOffDelay;
            }
            set
            {
                _laserOffDelay = value;
            }
        }

        /// <summary>
        /// RTC5 data encoder 3 (XAXIS) past hardware ignore flag
        /// </summary>
        public uint IsPosition { get => _isPosition; set => _isPosition = value; }
        /// <summary>
        /// A negative gain is replaced by 1. Zero is accepted and maps every scanned point on that
        /// axis to 0.
        /// </summary>
        public double XGain { get => _xGain; set { if (value < 0) _xGain = 1; else _xGain = value; } }
        public double YGain { get => _yGain; set { if (value < 0) _yGain = 1; else _yGain = value; } }
        public bool IsLaserOn { get => _isLaserOn; set => _isLaserOn = value; }

        /// <summary>
        /// Together with _filePath this gives C:/VALRAFEN/Config/Setting/Scanner.xml, the path
        /// built by Refresh and Save.
        /// </summary>
        readonly string _fileName = "Scanner.xml";
        readonly string _filePath = @"Setting/";
        /// <summary>
        /// Guards the card calls in Initialize, GetBusy and GetLaserOn; the list, setting and scan
        /// methods do not take it.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Points in card bits before XGain and YGain; only ExcuteScanList applies the gains.
        /// </summary>
        List<Coord> scanList = new List<Coord>();
        public Scanner(Equipment equipment)
        {
            _equipment = equipment;
            // Refresh runs afterwards, so a value loaded from the file can replace this default.
            TimeBase = 0;
            Refresh();
        }
        /// <summary>
        /// Leaves _equipment null, so ErrorExist and the other alarm paths need an instance built
        /// with an Equipment; Refresh uses this form for the loaded copy.
        /// </summary>
        public Scanner()
        {
        }

        public void Refresh()
        {
            DirectoryInfo d = new DirectoryInfo(@"C:/VALRAFEN/Config/" + _filePath);
            if (!d.Exists) d.Create();
            FileInfo f = new FileInfo(d.FullName + _fileName);

            // On first run an empty file is created and the current values are written to it;
            // otherwise the stored instance is read and handed to Copy.
            if (!f.Exists) { f.Create().Close(); SaveFile(f.FullName, this); }
            else
            {
                Scanner _this = new Scanner();
                _this = ReadFile(f.FullName);
                Copy(_this);
            }
        }

        /// <summary>
        /// RTC5 에러 발생시 알람을 추가한다.
        /// </summary>
        private bool ErrorExist()
        {
            // Each set bit raises its own alarm: a word of 0x11 sets bits 0 and 4 and raises
            // AL_0800 and AL_0804. Bits 13 to 15 and those above 16 raise nothing, but any nonzero
            // word still makes the method return true.
            uint errorCode = RTC5Wrap.get_error();
            if (errorCode == 0) { return false; }

            byte[] data = BitConverter.GetBytes(errorCode);
            BitArray bits = new BitArray(data);

            string errorMessage = string.Empty;

            if (bits[0])
                _equipment.alarmManager.Occur(AlarmCode.AL_0800_RTC5_NO_BOARD_FOUND);
            if (bits[1])
                _equipment.alarmManager.Occur(AlarmCode.AL_0801_RTC5_ACCESS_DENIED);
            if (bits[2])
                _equipment.alarmManager.Occur(AlarmCode.AL_0802_RTC5_COMMAND_NOT_FORWARDED);
            if (bits[3])
                _equipment.alarmManager.Occur(AlarmCode.AL_0803_RTC5_NO_RESPONSE_FROM_BOARD);
            if (bits[4])
                _equipment.alarmManager.Occur(AlarmCode.AL_0804_RTC5_INVALID_PARAMETER);
            if (bits[5])
                _equipment.alarmManager.Occur(AlarmCode.AL_0805_RTC5_LIST_PROCESSING_IS_NOT_ACTIVE);
            if (bits[6])
                _equipment.alarmManager.Occur(AlarmCode.AL_0806_RTC5_LIST_COMMAND_REJECTED);
            if (bits[7])
                _equipment.alarmManager.Occur(AlarmCode.AL_0807_RTC5_LIST_COMMAND_HAS_BEEN_COVERTED);
            if (bits[8])
                _equipment.alarmManager.Occur(AlarmCode.AL_0808_RTC5_VERSION_ERROR_RTC5_DLL_VERSION);
            if (bits[9])
                _equipment.alarmManager.Occur(AlarmCode.AL_0809_RTC5_VERIFY_ERROR_RTC5_DLL_VERSION);
            if (bits[10])
                _equipment.alarmManager.Occur(AlarmCode.AL_0810_RTC5_DSP_VERSION_ERROR);
            if (bits[11])
                _equipment.alarmManager.Occur(AlarmCode.AL_0811_RTC5_DLL_INTERNAL_WINDOWS_MEMORY_REQUEST_FAIL);
            if (bits[12])
                _equipment.alarmManager.Occur(AlarmCode.AL_0812_RTC5_EEPROM_READ_OR_WRITE_ERROR);
            if (bits[16])
                _equipment.alarmManager.Occur(AlarmCode.AL_0813_RTC5_ERROR_READING_PCI_CONFIGURATION_REGISTER);

            RTC5Wrap.reset_error(errorCode);
            return true;
        }

        /// <summary>
        /// LoadProgramFile의 반환 값에 따른 ErrorExist
        /// </summary>
        private bool LoadProgramFileErrorExist(uint errorCode)
        {
            // 0 means success and 1 to 16 each raise one alarm; any other code fails without an
            // alarm.
            switch (errorCode)
            {
                case 0:
                    return false;
                case 1:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0814_RTC5_RESET_ERROR); return true;
                case 2:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0815_RTC5_UNRESET_ERROR); return true;
                case 3:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0816_RTC5_FILE_ERROR); return true;
                case 4:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0817_RTC5_FORMAT_ERROR); return true;
                case 5:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0818_RTC5_SYSTEM_ERROR); return true;
                case 6:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0819_RTC5_ACCESS_ERROR); return true;
                case 7:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0820_RTC5_VERSION_ERROR); return true;
                case 8:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0821_RTC5_SYSTEM_DRIVER_NOT_FOUND); return true;
                case 9:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0822_RTC5_DRIVER_CALL_ERROR); return true;
                case 10:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0823_RTC5_CONFIGURATION_ERROR); return true;
                case 11:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0824_RTC5_FPGA_FIRMWARE_ERROR); return true;
                case 12:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0825_RTC5_PCI_DOWNLOAD_ERROR); return true;
                case 13:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0826_RTC5_BUSY_ERROR); return true;
                case 14:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0827_RTC5_DSP_MEMORY_ERROR); return true;
                case 15:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0828_RTC5_VERIFY_ERROR); return true;
                case 16:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0829_RTC5_PCI_ERROR); return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// LoadCorrectionFile의 반환 값에 따른 ErrorExist
        /// </summary>
        private bool LoadCorrectionFileErrorExist(uint errorCode)
        {
            // Codes 6, 7, 9 and anything above 15 fail without an alarm. Code 12 raises a
            // warning-named alarm but still counts as failure, which stops Initialize.
            switch (errorCode)
            {
                case 0:
                    return false;
                case 1:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0830_RTC5_FILE_ERROR); return true;
                case 2:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0831_RTC5_MEMORY_ERROR); return true;
                case 3:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0832_RTC5_FILE_OPEN_ERROR); return true;
                case 4:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0833_RTC5_DSP_MEMORY_ERROR); return true;
                case 5:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0834_RTC5_PCI_DOWNLOAD_ERROR); return true;
                case 8:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0835_RTC5_SYSTEM_DRIVER_NOT_FOUND); return true;
                case 10:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0836_RTC5_PARAMETER_ERROR); return true;
                case 11:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0837_RTC5_ACCESS_ERROR); return true;
                case 12:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0838_RTC5_WARNING_3D_CORRECTION_TABLE); return true;
                case 13:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0839_RTC5_BUSY_ERROR); return true;
                case 14:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0840_RTC5_PCI_UPLOAD_ERROR); return true;
                case 15:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0841_RTC5_VERIFY_ERROR); return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// 스캐너 초기화 함수들
        /// </summary>
        /// <returns></returns>
        bool InitializeRTC5Dll()
        {
            RTC5Wrap.init_rtc5_dll();
            if (ErrorExist())
            {
                return false;
            }
            return true;
        }

        bool LoadProgramFiles()
        {
            uint ret = RTC5Wrap.load_program_file(null);
            if (LoadProgramFileErrorExist(ret))
            {
                return false;
            }
            return true;
        }

        bool LoadCorrectionFiles(string filePath)
        {
            // A null argument falls back to the stored CorrectionFilePath.
            uint ret = RTC5Wrap.load_correction_file(filePath ?? CorrectionFilePath, 1, 2);
            if (LoadCorrectionFileErrorExist(ret))
            {
                return false;
            }
            return true;
        }

        public bool Initialize(string correctionFilePath = null)
        {
            // The three loads run in order and stop at the first failure with _isInitialized
            // false; only this block is under _lock.
            lock (_lock)
            {
                // RTC5 초기화
                if (!InitializeRTC5Dll())
                {
                    _isInitialized = false;
                    return false;
                }

                if (!LoadProgramFiles())
                {
                    _isInitialized = false;
                    return false;
                }

                if (!LoadCorrectionFiles(correctionFilePath))
                {
                    _isInitialized = false;
                    return false;
                }
            }

            // Runs after the lock is released, and only when all three loads succeeded. The &&
            // chain that follows calls SetLaserDelays, then SetLaserTiming, then SetScannerDelay,
            // and stops at the first false.
            RTC5Wrap.home_position(0, 0);

            // 레이저 타이밍 설정
            // 스캐너 지연 설정
            // 레이저 지연 설정
            if (SetLaserDelays() == true && SetLaserTiming() == true && SetScannerDelay() == true)
            {
                _isInitialized = true;
            }
            else
            {
                _isInitialized = false;
            }

            // Sent whether or not the delay and timing pushes succeeded.
            RTC5Wrap.set_laser_control(1);

            return _isInitialized;
        }


        /// <summary>
        /// 장비 BUSY인지 확인.
        /// </summary>
        public bool GetBusy()
        {
            try
            {
                // Without a successful Initialize the card is not queried and busy reads false.
                if (_isInitialized)
                {
                    lock (_lock)
                    {
                        RTC5Wrap.get_status(out uint isBusy, out uint isPosition);
                        // The result is cached in IsBusy, and CtlFrequency reads only this cached
                        // value, so GetBusy must run first for a current answer.
                        IsBusy = isBusy != 0;
                        IsPosition = isPosition;
                    }
                }
                else
                {
                    IsBusy = false;
                }

                return IsBusy;
            }
            catch (Exception e)
            {
                // Exceptions are logged and reported as not busy.
                EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// bit0 : 1->RTC is working a list 0-> RTC is not working a list. Bit 2 : RTC5 has been simulated with fly_2d_simulation after the last reset_error() call.
        /// </summary>
        public bool GetLaserOn()
        {
            try
            {
                if (_isInitialized)
                {
                    lock (_lock)
                    {
                        // Only a value of exactly 1 counts as on, so a value of 3 reads as off.
                        IsLaserOn = (RTC5Wrap.get_value(0) == 1) ? true : false;
                    }
                }
                else
                {
                    IsLaserOn = false;
                }

                return IsLaserOn;
            }
            catch (Exception e)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                return false;
            }
        }

        public bool SetLaserTiming()
        {
            // Each push uses list 1 and executes it at once; success is judged only by the card
            // error word afterwards.
            RTC5Wrap.set_start_list(1);
            RTC5Wrap.set_laser_timing(HalfPeriod, PulseLength1, PulseLength2, TimeBase);
            RTC5Wrap.set_end_of_list();
            RTC5Wrap.execute_list(1);

            if (ErrorExist() == true) { return false; }
            else { return true; }
        }

        public bool SetScannerDelay()
        {
            RTC5Wrap.set_start_list(1);
            RTC5Wrap.set_scanner_delays(JumpDelay, MarkDelay, PolygonDelay);
            RTC5Wrap.set_end_of_list();
            RTC5Wrap.execute_list(1);

            if (ErrorExist() == true) { return false; }
            else { return true; }
        }

        public virtual bool CtlFrequency(float frequency, float pulseWidth)
        {
            // Reads only the cached IsBusy flag, then rejects zero or negative inputs with false.
            if (IsBusy) return false;
            if (frequency <= 0 || pulseWidth <= 0) return false;

            // With frequency 20000 and pulseWidth 10, the period is 1e6/20000 = 50 µs, so the half
            // period is 25. The card values are 25*64 = 1600 and 10*64 = 640, and 640 is sent for
            // both pulse lengths with time base 0.
            double halfPeriod = Math.Round((1 / frequency) * Math.Pow(10, 6) / 2, 3);
            double pulseW = Math.Round((double)pulseWidth, 3);

            RTC5Wrap.set_start_list(1);
            // HalfPeriod and PulseLength1 are not updated and no error check follows, so true only
            // means the list was issued.
            RTC5Wrap.set_laser_timing((uint)Math.Floor(halfPeriod * 64), (uint)Math.Floor(pulseW * 64), (uint)Math.Floor(pulseW * 64), 0);
            RTC5Wrap.set_end_of_list();
            RTC5Wrap.execute_list(1);

            return true;
        }
        public bool SetLaserDelays()
        {
            RTC5Wrap.set_start_list(1);
            RTC5Wrap.set_laser_delays(LaserOnDelay, LaserOffDelay);
            RTC5Wrap.set_end_of_list();
            RTC5Wrap.execute_list(1);

            if (ErrorExist() == true) { return false; }
            else { return true; }
        }

        /// <summary>
        /// No initialization check or error check, unlike the list-based setters.
        /// </summary>
        public void LaserOn()=> RTC5Wrap.laser_signal_on();
        
        public void LaserOff()=> RTC5Wrap.laser_signal_off();
        

        public bool SetJumpMarkSpeed(double jumpSpeed, double markSpeed)
        {
            // Zero speeds become 10, while negatives pass through. Both speeds are scaled by
            // BitsPerMm/1000: with FOV 100 that factor is 10.48576, so a speed of 500 becomes
            // 5242.88.
            if (jumpSpeed == 0) jumpSpeed = 10;
            if (markSpeed == 0) markSpeed = 10;
            //bitspermm 
            double jump = (BitsPerMm /1000) * jumpSpeed;
            double mark = (BitsPerMm/1000) * markSpeed;

            RTC5Wrap.set_start_list(1);
            RTC5Wrap.set_jump_speed(jump);
            RTC5Wrap.set_mark_speed(mark);
            RTC5Wrap.set_end_of_list();
            RTC5Wrap.execute_list(1);

            if (ErrorExist() == true) { return false; }
            else { return true; }
        }

        public bool GetEncoder()
        {
            // Reads without the initialization check or _lock that GetBusy uses.
            RTC5Wrap.get_encoder(out int value1, out int value2);
            Encoder0 = value1;
            Encoder1 = value2;

            if (ErrorExist() == true) { return false; }
            else { return true; }
        }

        /// <summary>
        /// Returns a new array, so resizing it or reassigning its entries leaves scanList
        /// unchanged.
        /// </summary>
        public Coord[] GetScanList() => scanList.ToArray();                                                     
        public bool ClearScanList() 
        { 
            scanList.Clear(); 
            ScanListCleared?.Invoke();  
            return true;
        }
        public bool AddScanList(Coord coord) 
        { 
            scanList.Add(coord);
            ScanListAdded?.Invoke(coord);
            return true; 
        }
        public bool AddScanList(ScanMode scanMode, double x, double y) 
        {
            Coord coord = new Coord();
            coord.ScanMode = scanMode;
            // Millimetres become bits through Math.Floor, so negatives round down: with FOV 100, x
            // = -7.5 gives -78643.2, which is stored as -78644.
            coord.X = (int)Math.Floor(x * BitsPerMm);
            coord.Y = (int)Math.Floor(y * BitsPerMm);
            scanList.Add(coord);
            ScanListAdded?.Invoke(coord);
            return true; 
        }

        public bool ExcuteScanList(bool onTheFly = false)
        {
            // Everything, including the on-the-fly setup and the return move, is queued into list
            // 1 and executed once at the end.
            RTC5Wrap.set_start_list(1);
            if (onTheFly)
            {
                double angleDeltaXToBit;
                double angleDeltaYToBit;

                if (EncoderCountPerMmX == 0) angleDeltaXToBit = 0;
                else
                {
                    // The fly factor is bits per encoder count: with BitsPerMm 10485.76 and 1000
                    // counts per mm it is 10.48576. An axis with 0 counts per mm gets no set_fly
                    // call.
                    angleDeltaXToBit = BitsPerMm / EncoderCountPerMmX;
                    RTC5Wrap.set_fly_x(angleDeltaXToBit);
                }
                if (EncoderCountPerMmY == 0) angleDeltaYToBit = 0;
                else
                {
                    angleDeltaYToBit = BitsPerMm / EncoderCountPerMmY;
                    RTC5Wrap.set_fly_y(angleDeltaYToBit);
                }
                RTC5Wrap.set_rot_center(0, 0);
            }
            foreach (var coord in scanList)
            {
                // Gains are applied with an int cast, which truncates toward zero, unlike the
                // floor used in AddScanList.
                int x = (int)(coord.X * XGain);
                int y = (int)(coord.Y * YGain);

                if (coord.ScanMode == ScanMode.JUMP) RTC5Wrap.jump_abs(x, y); //점프모드는 마킹이 눈에 안보임
                else RTC5Wrap.mark_abs(x, y);
            }
            // The list always ends with a move back to 0,0, through fly_return in on-the-fly mode.
            // scanList is not cleared, so another call replays the same points.
            if (onTheFly) RTC5Wrap.fly_return(0, 0);
            else RTC5Wrap.jump_abs(0, 0);
            RTC5Wrap.set_end_of_list();
            RTC5Wrap.execute_list(1);

            if (ErrorExist()) { return false; }
            else { return true; }
        }
        /// <summary>
        /// RTC 카드가 처리하는 List를 멈추는 명령이다.
        /// </summary>
        public bool Stop()
        {
            RTC5Wrap.stop_execution();
            if (ErrorExist() == true) { return false; }
            else { return true; }
        }

        public bool Save()
        {
            DirectoryInfo d = new DirectoryInfo(@"C:/VALRAFEN/Config/" + _filePath);
            if (!d.Exists) d.Create();
            FileInfo f = new FileInfo(d.FullName + _fileName);

            // The three settings are pushed to the card before saving but their results are
            // ignored; the return value reflects only TrySaveFile.
            if (!f.Exists) f.Create().Close();
            SetScannerDelay();
            SetLaserDelays();
            SetLaserTiming();

            return TrySaveFile(f.FullName, this);
        }


        /// <summary>
        /// 좌표값 Bit
        /// </summary>
        /// <param name="linecount">기본값 5</param>
        /// <param name="fieldSize">기본값 15</param>
        public void AddScanField(int linecount = 5, double fieldSize = 15)
        {
            // Builds horizontal lines and then vertical ones, each a JUMP to one end and a MARK to
            // the other, running 1 mm past the field on both sides. The outermost lines sit at
            // plus and minus fieldSize/2, and the mm values depend on FOV through AddScanList.
            double fieldSlice = 0;
            // An even count has no line at 0. With 4 lines over 12 mm the slice is 3 and the lines
            // come in the order 6, 3, -6, -3; a count of 0 takes this branch and adds nothing.
            if (linecount % 2 == 0)
            {
                //분할
                fieldSlice = fieldSize / linecount;

                //양수 라인 작성
                for (int i = linecount / 2; i > 0; i--)
                {
                    AddScanList(ScanMode.JUMP, -(fieldSize / 2 + 1), fieldSlice * i);
                    AddScanList(ScanMode.MARK, fieldSize / 2 + 1, fieldSlice * i);
                }
                //음수 라인 작성
                for (int i = -(linecount / 2); i < 0; i++)
                {
                    AddScanList(ScanMode.JUMP, -(fieldSize / 2 + 1), fieldSlice * i);
                    AddScanList(ScanMode.MARK, fieldSize / 2 + 1, fieldSlice * i);
                }
                //양수 라인
                for (int i = linecount / 2; i > 0; i--)
                {
                    // Vertical lines reuse the same offsets with x and y swapped.
                    AddScanList(ScanMode.JUMP, fieldSlice * i, -(fieldSize / 2 + 1));
                    AddScanList(ScanMode.MARK, fieldSlice * i, fieldSize / 2 + 1);
                }
                //음수 라인 작성
                for (int i = -(linecount / 2); i < 0; i++)
                {
                    AddScanList(ScanMode.JUMP, fieldSlice * i, -(fieldSize / 2 + 1));
                    AddScanList(ScanMode.MARK, fieldSlice * i, fieldSize / 2 + 1);
                }
            }
            else
            {
                //분할
                fieldSlice = fieldSize / (linecount - 1);

                //가로 라인 작성
                for (int i = -(linecount - 1) / 2; i <= (linecount - 1) / 2; i++)
                {
                    // An odd count includes a centre line. The defaults of 5 and 15 give a slice
                    // of 15/4 = 3.75 and lines at -7.5, -3.75, 0, 3.75 and 7.5, each running from
                    // -8.5 to 8.5.
                    AddScanList(ScanMode.JUMP, -(fieldSize / 2 + 1), fieldSlice * i);
                    AddScanList(ScanMode.MARK, fieldSize / 2 + 1, fieldSlice * i);
                }
                //세로 라인 작성
                for (int i = -(linecount - 1) / 2; i <= (linecount - 1) / 2; i++)
                {
                    AddScanList(ScanMode.JUMP, fieldSlice * i, -(fieldSize / 2 + 1));
                    AddScanList(ScanMode.MARK, fieldSlice * i, fieldSize / 2 + 1);
                }
            }


        }
    }
}
