/*
 * Controls a serial-connected aligning device through text commands such as ALIGN, CENTER, VAC ON
 * and PIN UP, and also holds a small serializable record of a named position, speed and
 * acceleration. A background thread started by the PreAligner constructor keeps the port open,
 * raising a disconnect alarm when opening fails, and polls position and status while no command
 * thread is running. Motion and vacuum commands run on a new thread stored in t_commandWriteRead,
 * which makes IsRunEnable false until that thread stops, so a second command issued meanwhile
 * returns without doing anything. Every exchange holds _thisLock, and replies carrying an ERR code
 * are parsed into ErrorCode and turned into equipment alarms by SetAlarmCode.
 */
using VALRAFEN.Alarm;
using System;
using System.Collections.Generic;
using System.Threading;

namespace VALRAFEN.Module
{

    /// <summary>
    /// Plain serializable holder for one taught point: a name plus position, speed and
    /// acceleration, with no validation on any value.
    /// </summary>
    [Serializable]
    public class Teach_Data
    {
        #region Private Fields        

        private string _Teach_Name;

        private double _dPositon;
        private double _dSpeed;
        private double _dAccel;
        #endregion

        /// <summary>
        /// A new record starts with an empty name and all three numbers at zero.
        /// </summary>
        public Teach_Data()
        {
            _Teach_Name = "";
            _dPositon = 0;
            _dSpeed = 0;
            _dAccel = 0;
        }

        #region Public Properties
        public string Name
        {
            get { return _Teach_Name; }
            set { _Teach_Name = value; }
        }
        public double Position
        {
            get { return _dPositon; }
            set { _dPositon = value; }
        }
        public double Speed
        {
            get { return _dSpeed; }
            set { _dSpeed = value; }
        }
        public double Accel
        {
            get { return _dAccel; }
            set { _dAccel = value; }
        }
        #endregion

    }
    /// <summary>
    /// Extends ComPort and relies on its serialPort, Open, Close, IsOpen, Read and WriteRead; Write
    /// and the single-argument WriteRead below hide the base versions so each command gets a
    /// carriage return appended and its echo checked.
    /// </summary>
    public class PreAligner : ComPort
    {


        /// <summary>
        /// Owner whose IsDisposed flag ends the status loop and whose alarmManager receives every
        /// alarm raised here.
        /// </summary>
        private Equipment _equipment;

        /// <summary>
        /// Polling thread created and started in the constructor; it runs until _equipment reports
        /// disposed.
        /// </summary>
        Thread t_statusUpdate;

        #region private field
        /// <summary>
        /// Thread of the most recent asynchronous command; IsRunEnable treats the device as busy
        /// until this thread reaches the Stopped state.
        /// </summary>
        private Thread t_commandWriteRead;
        private string _version;
        /// <summary>
        /// Axis readings refreshed by ReadPosition from fields 1 to 3 of the position reply.
        /// </summary>
        private double _positionX;
        private double _positionY;
        private double _positionT;
        /// <summary>
        /// Flags refreshed by ReadStatus on each poll; they keep their previous values when a
        /// status reply cannot be parsed.
        /// </summary>
        private bool _isWaferExist;
        private bool _isVacuumOn;
        private bool _isHome;
        /// <summary>
        /// True only while the Align or Again thread is between sending its command and its finally
        /// block.
        /// </summary>
        private bool _isAlignRun;
        /// <summary>
        /// Set inside _thisLock for the length of one serial exchange and cleared in finally
        /// followed by Monitor.Pulse, so a thread waiting on _thisLock is woken once the exchange
        /// ends.
        /// </summary>
        bool _lockCheck = false;
        #endregion

        #region public property
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public double PositionX
        {
            get
            {
                return _positionX;
            }

            set
            {
                _positionX = value;
            }
        }

        public double PositionY
        {
            get
            {
                return _positionY;
            }

            set
            {
                _positionY = value;
            }
        }

        public double PositionT
        {
            get
            {
                return _positionT;
            }

            set
            {
                _positionT = value;
            }
        }

        public bool IsHome
        {
            get
            {
                return _isHome;
            }

            set
            {
                _isHome = value;
            }
        }

        public bool IsWaferExist
        {
            get
            {
                return _isWaferExist;
            }

            set
            {
                _isWaferExist = value;
            }
        }

        public bool IsVacuumOn
        {
            get
            {
                return _isVacuumOn;
            }

            set
            {
                _isVacuumOn = value;
            }
        }

        public bool IsAlignRun
        {
            get { return _isAlignRun; }
            set { _isAlignRun = value; }
        }


        /// <summary>
        /// True when the port is open and either no command thread exists or the last one has
        /// stopped. Commands check this and return silently when it is false, and the status loop
        /// skips polling while it is false, so polling does not queue behind a running command.
        /// </summary>
        public bool IsRunEnable
        {
            get
            {
                if(IsOpen && (t_commandWriteRead == null || t_commandWriteRead.ThreadState == ThreadState.Stopped))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }



        private object _thisLock = new object();
        /// <summary>
        /// Numeric codes carried in ERR replies, parsed by value from the reply text. Numbers
        /// without a member here, such as 7 or 14, still parse through Enum.Parse and Enum.TryParse
        /// into an unnamed value that SetAlarmCode only logs.
        /// </summary>
        public enum ErrorCode
        {
            None = 0,

            PinUpError = 1,

            PinDownError = 2,

            VaccumError = 3,

            NoWafer = 4,

            WaferLimitErrorAfterAlign = 5,

            NotFoundNotch = 6,

            StageLimitError = 9,

            InvalidAlignCommand = 10,

            ChuckArrangeError = 11,

            WaferAlignCCDOver = 12,

            WaferLimitErrorBeforeAlign = 13,

            RetractHome = 16,

            WaferExist = 17,

            CCDModuleError = 30,

            AlignerTypeError = 50,

            CommandError = 999

        }
        /// <summary>
        /// Last code parsed from an ERR reply by a command or by WriteRead; a successful command
        /// does not reset it to None, though a failed Enum.TryParse in WriteRead leaves it at None.
        /// </summary>
        public ErrorCode error;


        #endregion
        /// <summary>
        /// Milliseconds slept by the status loop between polls and by each command after its
        /// exchange, so every command holds _thisLock at least this long.
        /// </summary>
        int waitTime = 100;
        SequenceTimer _timer = new SequenceTimer();


        #region constructor
        /// <summary>
        /// The base constructor receives COM1, and serialPort.PortName is then set to COM4, so the
        /// settings left on serialPort are COM4 with 8 data bits, no parity and one stop bit at
        /// 19200 baud.
        /// </summary>
        public PreAligner(Equipment equipment) : base("COM1")
        {
            serialPort.PortName = "COM4";
            serialPort.DataBits = 8;
            serialPort.Parity = System.IO.Ports.Parity.None;
            serialPort.StopBits = System.IO.Ports.StopBits.One;
            serialPort.BaudRate = 19200;

            ReceiveWaitSeconds = 0.1;
            Terminator = null;
            _equipment = equipment;

            error = ErrorCode.None;

            // The polling thread starts before the constructor returns, so _equipment and error
            // must already be assigned above; moving them below Start would let statusUpdate read
            // a null _equipment.
            t_statusUpdate = new Thread(statusUpdate);
            t_statusUpdate.Start();
        }

        /// <summary>
        /// Each pass sleeps, then either polls (port open and idle) or tries to reconnect (port
        /// closed). Exceptions from any step are logged and the loop continues, so one bad reply
        /// does not end polling.
        /// </summary>
        public void statusUpdate()
        {
            while (!_equipment.IsDisposed)
            {
                try
                {
                    Thread.Sleep(waitTime);

                    if (IsOpen)
                    {
                        // ReadPosition and ReadStatus run synchronously on this thread, each
                        // taking _thisLock, so they cannot interleave with a command thread
                        // started in between.
                        if (IsRunEnable)
                        {
                            ReadPosition();
                            ReadStatus();
                        }
                    }
                    else
                    {
                        // While the disconnect alarm is still in OccurredAlarms, reconnect
                        // attempts are skipped, so Open is retried only after that alarm leaves
                        // the list.
                        if (_equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == AlarmCode.AL_0051_PRE_ALIGNER_DISCONNECTED))
                        {
                            continue;
                        }

                        // A failed Open raises the disconnect alarm once; the check above then
                        // suppresses further attempts.
                        if (Open() == false)
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0051_PRE_ALIGNER_DISCONNECTED);
                        }
                        else
                        {
                            // An open port that does not answer VER with a three-part reply is
                            // closed again, so the next pass retries Open.
                            if (ReadVersion() == false)
                            {
                                Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
            }
        }
        #endregion
        #region public method

        /// <summary>
        /// Starts an ALIGN command on a new thread and returns at once; callers learn completion
        /// through IsAlignRun or IsRunEnable.
        /// </summary>
        public void Align( double angle)
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {
                // Holds _thisLock for the whole command, including the second read, the position
                // query and both sleeps, so polling and other exchanges wait until it finishes.
                lock (_thisLock)
                {
                    
                    while (_lockCheck) Monitor.Wait(_thisLock);
                    try
                    {
                        _lockCheck = true;

                        IsAlignRun = true;

                        // Clamps to 0 to 359.999 before formatting with three decimals: -5 becomes
                        // "ALIGN 0.000", 400 becomes "ALIGN 359.999", and 90 becomes "ALIGN
                        // 90.000".
                        if (angle < 0)
                        {
                            angle = 0;
                        }
                        else if (angle > 359.999)
                        {
                            angle = 359.999;
                        }

                        // The first reply comes from WriteRead and a second one from Read(10);
                        // both are checked the same way for an ERR line.
                        string result = WriteRead(string.Format("ALIGN {0:f3}", angle));
                        string result2 = Read(10);

                        {
                            // A reply such as "ALIGN 90.000\rERR 6\r" splits into three parts, the
                            // echo, "ERR 6" and an empty tail, so the code is the second
                            // space-separated token of the middle part. When WriteRead returned
                            // "-1" the split yields one part and nothing is raised here, since
                            // WriteRead already handled any ERR. A middle part with no space
                            // throws and is logged by the catch below.
                            string[] errors = result.Split('\r');
                            if (errors.Length == 3 && errors[1].Contains("ERR"))
                            {
                                string errorCode = errors[1].Split(' ')[1];


                                error = (ErrorCode)(Enum.Parse(typeof(ErrorCode), errorCode));
                                SetAlarmCode(error);
                            }
                        }

                        {
                            string[] errors = result2.Split('\r');
                            if (errors.Length == 3 && errors[1].Contains("ERR"))
                            {
                                string errorCode = errors[1].Split(' ')[1];
                                error = (ErrorCode)(Enum.Parse(typeof(ErrorCode), errorCode));
                                SetAlarmCode(error);
                            }
                        }



                        Thread.Sleep(100);

                        // After a 100 ms pause the position is queried and logged with carriage
                        // returns turned into spaces; PositionX, PositionY and PositionT are not
                        // updated from this reply.
                        string positionResult = WriteRead("RQ POSITION");
                        EquipmentLogManager.Instance.WritePreAlignLog("Result : " + positionResult.Replace('\r', ' '));

                        Thread.Sleep(waitTime);
                    }
                    catch (Exception ex)
                    {
                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                    finally
                    {
                        // Runs on success and on exceptions, so IsAlignRun and _lockCheck never
                        // stay set after the thread ends.
                        IsAlignRun = false;

                        _lockCheck = false;
                        Monitor.Pulse(_thisLock);
                    }
                }
            });

            t_commandWriteRead.Start();
           
        }

        /// <summary>
        /// Same flow as Align with the AGAIN command and the same angle clamp, but only the
        /// immediate reply is checked for an error and no position is logged afterwards.
        /// </summary>
        public void Again(double angle)
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {
                lock (_thisLock)
                {                    
                    while (_lockCheck) Monitor.Wait(_thisLock);
                    try
                    {
                        _lockCheck = true;

                        IsAlignRun = true;

                        if (angle < 0)
                        {
                            angle = 0;
                        }
                        else if (angle > 359.999)
                        {
                            angle = 359.999;
                        }

                        string result = WriteRead(string.Format("AGAIN {0:f3}", angle));

                        {
                            string[] errors = result.Split('\r');
                            if (errors.Length == 3 && errors[1].Contains("ERR"))
                            {
                                string errorCode = errors[1].Split(' ')[1];
                                error = (ErrorCode)(Enum.Parse(typeof(ErrorCode), errorCode));
                                SetAlarmCode(error);
                            }
                        }

                        Thread.Sleep(waitTime);
                    }
                    catch (Exception ex)
                    {

                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                    finally
                    {
                        IsAlignRun = false;

                        _lockCheck = false;
                        Monitor.Pulse(_thisLock);
                    }
                }
            });

            t_commandWriteRead.Start();
        }



        /// <summary>
        /// Runs on the caller's thread and returns true only when the VER reply splits on carriage
        /// returns into exactly three parts, storing the middle part in Version. A "-1" from
        /// WriteRead, an ERR reply or any exception gives false, and statusUpdate uses that result
        /// to decide whether a freshly opened port stays open.
        /// </summary>
        public bool ReadVersion()
        {
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead("VER");

                    string[] results = result.Split('\r');

                    if (results.Length == 3)
                    {

                        Version = results[1];
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {

                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    return false;
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }

        /// <summary>
        /// Sends HOME and then reads again with Read(20); neither reply is inspected here, so HOME
        /// errors are raised only through WriteRead's own ERR handling.
        /// </summary>
        public void Home()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {
                lock (_thisLock)
                {
                    while (_lockCheck) Monitor.Wait(_thisLock);
                    try
                    {
                        _lockCheck = true;

                        string result = WriteRead("HOME");
                        result = Read(20);

                        Thread.Sleep(waitTime);
                    }
                    catch (Exception ex)
                    {
                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                    finally
                    {
                        _lockCheck = false;
                        Monitor.Pulse(_thisLock);
                    }
                }
            });

            t_commandWriteRead.Start();
        }

        public void VacuumOn()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {
                lock (_thisLock)
                {
                    while (_lockCheck) Monitor.Wait(_thisLock);
                    try
                    {
                        _lockCheck = true;

                        // The immediate reply is discarded and the follow-up data from Read(5) is
                        // the text checked for an ERR line.
                        string result = WriteRead("VAC ON");
                        result = Read(5);
                        string[] errors = result.Split('\r');
                        if (errors.Length == 3 && errors[1].Contains("ERR"))
                        {
                            string errorCode = errors[1].Split(' ')[1];
                            error = (ErrorCode)(Enum.Parse(typeof(ErrorCode), errorCode));
                            SetAlarmCode(error);
                        }

                        Thread.Sleep(waitTime);
                    }
                    catch (Exception ex)
                    {
                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                    finally
                    {
                        _lockCheck = false;
                        Monitor.Pulse(_thisLock);
                    }
                }
            });

            t_commandWriteRead.Start();
        }
        public void VacuumOff()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {
                lock (_thisLock)
                {
                    while (_lockCheck) Monitor.Wait(_thisLock);
                    try
                    {
                        _lockCheck = true;

                        // Unlike VacuumOn, only the immediate reply is read and checked.
                        string result = WriteRead("VAC OFF");

                        {
                            string[] errors = result.Split('\r');
                            if (errors.Length == 3 && errors[1].Contains("ERR"))
                            {
                                string errorCode = errors[1].Split(' ')[1];
                                error = (ErrorCode)(Enum.Parse(typeof(ErrorCode), errorCode));
                                SetAlarmCode(error);
                            }
                        }

                        Thread.Sleep(waitTime);
                    }
                    catch (Exception ex)
                    {
                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                    finally
                    {
                        _lockCheck = false;
                        Monitor.Pulse(_thisLock);
                    }
                }
            });
            t_commandWriteRead.Start();
        }

        public void PinUp()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {
                lock (_thisLock)
                {
                    while (_lockCheck) Monitor.Wait(_thisLock);
                    try
                    {
                        _lockCheck = true;

                        // The reply is not inspected here; a mismatched ERR reply still raises an
                        // alarm inside WriteRead.
                        string result = WriteRead("PIN UP");

                        Thread.Sleep(waitTime);
                    }
                    catch (Exception ex)
                    {
                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                    finally
                    {
                        _lockCheck = false;
                        Monitor.Pulse(_thisLock);
                    }
                }
            });
            t_commandWriteRead.Start();
        }
        public void PinDown()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {

                lock (_thisLock)
                {

                    while (_lockCheck) Monitor.Wait(_thisLock);
                    try
                    {
                        _lockCheck = true;

                        // Same handling as PinUp, with the PIN DN command.
                        string result = WriteRead("PIN DN");

                        Thread.Sleep(waitTime);
                    }
                    catch (Exception ex)
                    {
                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                    finally
                    {
                        _lockCheck = false;
                        Monitor.Pulse(_thisLock);
                    }
                }
            });
            t_commandWriteRead.Start();
        }

        /// <summary>
        /// Called synchronously by the status loop. The middle part of the reply is split on spaces
        /// and fields 7, 10 and 11 are read as "name:value" pairs, where a value of "0" sets the
        /// flag true and anything else sets it false. A reply with too few fields throws, is
        /// logged, and leaves the flags not yet assigned unchanged; with eight fields only IsHome
        /// is updated.
        /// </summary>
        public void ReadStatus()
        {
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead("STATUS");
                    string[] results = result.Split('\r');
                    if (results.Length == 3)
                    {
                        string[] statuses = results[1].Split(' ');
                        IsHome = statuses[7].Split(':')[1] == "0" ? true : false;
                        IsWaferExist = statuses[10].Split(':')[1] == "0" ? true : false;
                        IsVacuumOn = statuses[11].Split(':')[1] == "0" ? true : false;
                    }
                    Thread.Sleep(waitTime);
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }

        /// <summary>
        /// Sends RQ LOG and discards the reply; it takes no lock and skips the IsRunEnable check,
        /// and an exception from WriteRead propagates to the caller.
        /// </summary>
        public void ReadLog()
        {
            string result = WriteRead("RQ LOG");
        }

        public void ReadAlarmCode()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {

            });
            t_commandWriteRead.Start();

            // The ALARM CODE exchange runs on the caller's thread while holding _thisLock; the
            // follow-up data from Read(20) is kept in a local and not parsed.
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead("ALARM CODE");
                    result = Read(20);
                    Thread.Sleep(waitTime);
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }

        public void ReadPinStatus()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {

            });
            t_commandWriteRead.Start();

            // The RQ PIN exchange runs on the caller's thread under _thisLock, and its reply is
            // not parsed.
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead("RQ PIN");

                    Thread.Sleep(waitTime);
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }

        public void ReadWaferStatus()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {

            });
            t_commandWriteRead.Start();

            // The RQ WAFER exchange runs on the caller's thread under _thisLock; IsWaferExist is
            // updated only through ReadStatus.
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead("RQ WAFER");

                    Thread.Sleep(waitTime);
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }

        public void ReadVaccumStatus()
        {
            if (!IsRunEnable)
                return;

            t_commandWriteRead = new Thread(() =>
            {

            });
            t_commandWriteRead.Start();

            // The RQ VAC exchange runs on the caller's thread under _thisLock; IsVacuumOn is
            // updated only through ReadStatus.
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead("RQ VAC");

                    Thread.Sleep(waitTime);
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }

        /// <summary>
        /// Synchronous and without an IsRunEnable check; the RQ PARA reply and the extra data from
        /// Read(3) are both discarded.
        /// </summary>
        public void ReadParameter()
        {
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead("RQ PARA");
                    result = Read(3);

                    Thread.Sleep(waitTime);
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }

        /// <summary>
        /// Called synchronously by the status loop. For a three-part reply the middle part is split
        /// on spaces, field 0 is skipped and fields 1, 2 and 3 are parsed as X, Y and T with
        /// Double.Parse in the current culture. A field that fails to parse throws after earlier
        /// axes were assigned, so with a bad T field X and Y are updated while T keeps its old
        /// value.
        /// </summary>
        public void ReadPosition()
        {
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead("RQ POSITION");

                    string[] results = result.Split('\r');
                    if (results.Length == 3)
                    {
                        string[] positions = results[1].Split(' ');

                        PositionX = Double.Parse(positions[1]);
                        PositionY = Double.Parse(positions[2]);
                        PositionT = Double.Parse(positions[3]);
                    }
                    else
                    {

                    }

                    Thread.Sleep(waitTime);
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }

        /// <summary>
        /// Sends CENTER on a new thread; an ERR in the reply is mapped to an alarm the same way as
        /// in Align.
        /// </summary>
        public void Center()
        {
            if (!IsRunEnable)
                return;
            t_commandWriteRead = new Thread(() =>
            {
                lock (_thisLock)
                {
                    while (_lockCheck) Monitor.Wait(_thisLock);
                    try
                    {
                        _lockCheck = true;

                        string result = WriteRead("CENTER");

                        if (result != string.Empty)
                        {
                            string[] errors = result.Split('\r');
                            if (errors.Length == 3 && errors[1].Contains("ERR"))
                            {
                                string errorCode = errors[1].Split(' ')[1];
                                error = (ErrorCode)(Enum.Parse(typeof(ErrorCode), errorCode));
                                SetAlarmCode(error);
                            }
                        }

                        Thread.Sleep(waitTime);
                    }
                    catch (Exception ex)
                    {
                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                    finally
                    {
                        _lockCheck = false;
                        Monitor.Pulse(_thisLock);
                    }
                }
            });

            t_commandWriteRead.Start();

        }

        /// <summary>
        /// Runs synchronously on the caller's thread without an IsRunEnable check; the offset is
        /// sent with three decimals and no range limit, so -1.5 goes out as "OFFSET -1.500", and
        /// the reply is discarded.
        /// </summary>
        public void SetAlignOffset(double offset)
        {
            lock (_thisLock)
            {
                while (_lockCheck) Monitor.Wait(_thisLock);
                try
                {
                    _lockCheck = true;

                    string result = WriteRead(string.Format("OFFSET {0:f3}", offset));

                    Thread.Sleep(waitTime);
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
                finally
                {
                    _lockCheck = false;
                    Monitor.Pulse(_thisLock);
                }
            }
        }



        /// <summary>
        /// Hides the base Write, so only calls made through a PreAligner reference come here; it
        /// appends a carriage return, sends through the base WriteRead, and reports true when any
        /// reply text comes back, without checking the echo.
        /// </summary>
        public new bool Write(string command)
        {
            string result = base.WriteRead(command + "\r");
            if (result != string.Empty)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Appends a carriage return and accepts the reply only if it starts with the command's
        /// first word: for "VAC ON" the reply must begin with "VAC". Otherwise it returns "-1",
        /// which the callers' three-part checks never match.
        /// </summary>
        public new string WriteRead(string command)
        {
            string result = string.Empty;
            result = base.WriteRead(command + "\r");

            if (result.StartsWith(command.Split(' ')[0]))
            {
                return result;
            }

            else
            {
                if (result.Contains("ERR"))
                {
                    // For a reply such as "ERR 3\r" the second space-separated token with carriage
                    // returns removed is "3". Enum.TryParse writes straight into the error field,
                    // setting it to None when the text does not parse, and only a successful parse
                    // raises an alarm. A reply containing ERR but no space throws here and the
                    // exception propagates to the caller.
                    string errorCode = result.Split(' ')[1].Replace("\r", "");


                    if (Enum.TryParse(errorCode, out error))
                    {
                        SetAlarmCode(error);
                    }
                }

                return "-1";
            }
        }
        /// <summary>
        /// Returns the reply through receivedData with the command's first word removed and all
        /// carriage returns stripped, so "STATUS\rabc\r" becomes "abc"; a mismatched reply yields
        /// false and an empty string and is not checked for ERR.
        /// </summary>
        public bool WriteRead(string command, out string receivedData)
        {
            string result = base.WriteRead(command + "\r");

            if (result.StartsWith(command.Split(' ')[0]))
            {
                receivedData = result.Remove(0, command.Split(' ')[0].Length).Replace("\r", "");
                return true;
            }

            receivedData = string.Empty;
            return false;
            
        }

        /// <summary>
        /// Logs the numeric code and its name, then raises the matching equipment alarm. None and
        /// any value without a member fall through the switch, so they are logged but raise no
        /// alarm; a value with no name is logged with its number in both places.
        /// </summary>
        private void SetAlarmCode(ErrorCode errorCode)
        {
            EquipmentLogManager.Instance.WritePreAlignLog(string.Format("Error Code : {0} : {1}", (int)errorCode, errorCode.ToString()));

            switch (errorCode)
            {
                case ErrorCode.PinUpError:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0500_PREALIGNER_PIN_UP_ERROR);
                    break;
                case ErrorCode.PinDownError:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0501_PREALIGNER_PIN_DOWN_ERROR);
                    break;
                case ErrorCode.VaccumError:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0502_PREALIGNER_VACCUM_ERROR);
                    break;
                case ErrorCode.NoWafer:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0503_PREALIGNER_NO_WAFER);
                    break;
                case ErrorCode.WaferLimitErrorAfterAlign:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0504_PREALIGNER_WAFER_LIMIT_ERROR_AFTER_ALIGN);
                    break;
                case ErrorCode.NotFoundNotch:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0505_PREALIGNER_NOT_FOUND_NOTCH);
                    break;
                case ErrorCode.StageLimitError:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0506_PREALIGNER_STAGE_LIMIT_ERROR);
                    break;
                case ErrorCode.InvalidAlignCommand:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0507_PREALIGNER_INVALID_ALIGN_COMMAND);
                    break;
                case ErrorCode.ChuckArrangeError:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0508_PREALIGNER_CHUCK_ARRANGE_ERROR);
                    break;
                case ErrorCode.WaferAlignCCDOver:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0509_PREALIGNER_WAFER_ALIGN_CCD_OVER);
                    break;
                case ErrorCode.WaferLimitErrorBeforeAlign:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0510_PREALIGNER_WAFER_LIMIT_ERROR_BEFORE_ALIGN);
                    break;
                case ErrorCode.RetractHome:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0511_PREALIGNER_RETRACT_HOME);
                    break;
                case ErrorCode.WaferExist:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0512_PREALIGNER_WAFER_EXIST);
                    break;
                case ErrorCode.CCDModuleError:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0513_PREALIGNER_CCD_MODULE_ERROR);
                    break;
                case ErrorCode.AlignerTypeError:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0514_PREALIGNER_ALIGNER_TYPE_ERROR);
                    break;
                case ErrorCode.CommandError:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0515_PREALIGNER_COMMAND_ERROR);
                    break;
            }
        }
        #endregion

    }
}
