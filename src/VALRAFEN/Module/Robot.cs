using System;
using System.Threading;
using VALRAFEN.Info.WaferInfo;

namespace VALRAFEN.Module
{
    /// <summary>
    /// Wafer 이송 Robot (COM5, 9600 8N1, CR 종료).
    /// 명령 : "GET s n", "PUT s n", "READY s n" (s : Station 1 Port1, 2 Port2, 3 Align, 4 AlignFlip, 5 Chamber, n : Slot), "MAP p", "STATUS".
    /// 응답 : 명령을 받으면 명령 그대로 (거절 시 "ERR n", n : RobotAlarm), 동작이 끝나면 "END" (MAP 은 "MAP p" + Slot 25 개의 0/1) 또는 "ERR n".
    /// "STATUS" 응답 : "STATUS h" (h : Hand 의 Wafer 감지 1/0)
    /// </summary>
    public class Robot : ComPort
    {
        /// <summary>
        /// The protocol station number is this enum's index plus 1, so the order must stay Port1=1,
        /// Port2=2, Align=3, AlignFlip=4, Chamber=5 to match the station numbers in the class
        /// summary.
        /// </summary>
        public enum StageList
        {
            Port1,
            Port2,
            Align,
            AlignFlip,
            Chamber
        }

        private Equipment _equipment;

        Thread t_statusUpdate;

        #region private field
        private Thread t_commandWriteRead;
        private bool _isWaferExist;
        private bool _isMappingError;
        private object _thisLock = new object();
        int waitTime = 100;
        double motionTimeOut = 30;
        #endregion

        #region public property
        public bool IsWaferExist
        {
            get { return _isWaferExist; }
        }

        public bool IsMappingError
        {
            get { return _isMappingError; }
        }

        /// <summary>
        /// True only while no command thread is alive. It gates new commands and the STATUS poll
        /// alike, so only one motion runs at a time.
        /// </summary>
        public bool IsRunEnable
        {
            get
            {
                return IsOpen && (t_commandWriteRead == null || t_commandWriteRead.ThreadState == ThreadState.Stopped);
            }
        }
        #endregion

        #region constructor
        public Robot(Equipment equipment) : base("COM1")
        {
            serialPort.PortName = "COM5";
            serialPort.BaudRate = 9600;

            ReceiveWaitSeconds = 0;
            Terminator = "\r";
            _equipment = equipment;

            // This thread starts with the object and runs until the equipment is disposed. It also
            // owns opening the port, so nothing else needs to call Open.
            t_statusUpdate = new Thread(statusUpdate);
            t_statusUpdate.Start();
        }

        public void statusUpdate()
        {
            while (!_equipment.IsDisposed)
            {
                try
                {
                    Thread.Sleep(waitTime);

                    if (IsOpen)
                    {
                        // STATUS is polled only between commands; a command thread does its own
                        // ReadStatus when it finishes.
                        if (IsRunEnable)
                        {
                            ReadStatus();
                        }
                    }
                    else
                    {
                        // 연결이 끊어졌으면 Alarm 이 Clear 될 때 까지 다시 연결하지 않는다
                        if (_equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == AlarmCode.AL_0052_ROBOT_DISCONNECTED))
                        {
                            // The Sleep at the top of the loop still paces these skipped passes,
                            // so waiting for the alarm to clear does not spin.
                            continue;
                        }

                        if (Open() == false)
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0052_ROBOT_DISCONNECTED);
                        }
                        else
                        {
                            // A port that opens but does not answer STATUS is closed again, so the
                            // next pass retries the open.
                            if (ReadStatus() == false)
                            {
                                Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged; the polling loop keeps running.
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
            }
        }
        #endregion

        #region public method
        public bool MappingSeq(int portNumber)
        {
            if (!IsRunEnable)
                return false;

            // Set before the command starts and cleared only after all 25 slots are written. A
            // malformed MAP reply, an ERR or an exception leaves it true.
            _isMappingError = true;
            return StartCommand(() =>
            {
                string result = Motion(string.Format("MAP {0}", portNumber));
                string prefix = string.Format("MAP {0} ", portNumber);
                // A valid reply is the prefix plus exactly 25 '0'/'1' characters. For example,
                // "MAP 1 " (6 chars) + 25 = 31 chars.
                if (!result.StartsWith(prefix) || result.Length != prefix.Length + 25)
                {
                    return;
                }

                // Any port number other than 1 maps to port2Foup.
                Info.FoupInfo.Foup foup = portNumber == 1 ? _equipment.port1Foup : _equipment.port2Foup;
                for (int slot = 0; slot < 25; slot++)
                {
                    WaferInfo waferInfo = new WaferInfo();
                    waferInfo.IsStatus = result[prefix.Length + slot] == '1' ? WaferInfo.WaferStatus.Exist : WaferInfo.WaferStatus.Empty;
                    waferInfo.RecipeName = foup.foupRecipe.RecipeNames[slot];
                    // Slot here is 0-based. Port 1 slot 0 is wafer number 0, and port 2 slot 0 is
                    // (2-1)*25+0 = 25.
                    _equipment.waferInfoManager.SetWaferInfo((WaferInfoManager.WaferNumbers)((portNumber - 1) * 25 + slot), waferInfo);
                }
                _isMappingError = false;
            });
        }

        public bool Get(StageList stage, int slot)
        {
            return StartCommand(() =>
            {
                // WaferInfo moves only on "END"; after an ERR or a timeout the records stay where
                // they were.
                if (Motion(string.Format("GET {0} {1}", (int)stage + 1, slot)) == "END")
                {
                    MoveWaferInfo(GetWaferNumber(stage, slot), WaferInfoManager.WaferNumbers.RobotHand);
                }
            });
        }

        public bool Put(StageList stage, int slot)
        {
            return StartCommand(() =>
            {
                if (Motion(string.Format("PUT {0} {1}", (int)stage + 1, slot)) == "END")
                {
                    MoveWaferInfo(WaferInfoManager.WaferNumbers.RobotHand, GetWaferNumber(stage, slot));
                }
            });
        }

        public bool GetReady(StageList stage, int slot)
        {
            return StartCommand(() => Motion(string.Format("READY {0} {1}", (int)stage + 1, slot)));
        }
        #endregion

        #region private method
        /// <summary> 명령 하나를 Thread 로 시작한다. Robot 이 동작 중이거나 연결되지 않았으면 false </summary>
        private bool StartCommand(Action command)
        {
            if (!IsRunEnable)
                return false;

            // The lock serialises the command with ReadStatus on the status thread. ReadStatus
            // inside it re-enters the same Monitor, so it does not block.
            t_commandWriteRead = new Thread(() =>
            {
                lock (_thisLock)
                {
                    try
                    {
                        command();
                        ReadStatus();
                    }
                    catch (Exception ex)
                    {
                        EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    }
                }
            });
            // Returns as soon as the thread starts, not when the motion ends. Callers watch
            // IsRunEnable to know it has finished.
            t_commandWriteRead.Start();
            return true;
        }

        /// <summary> 동작 명령을 보내고 동작이 끝날 때 까지 기다린다. 끝 응답 ("END", "MAP ...") 을 돌려주고, Error 이면 "ERR n" </summary>
        private string Motion(string command)
        {
            string result = WriteRead(command);
            // If the echo differs, for example an "ERR n" rejection, that reply is used as the
            // result.
            if (result == command)
            {
                // Read 는 명령 응답 뒤에 끝 응답을 이어 돌려준다
                string[] results = Read(motionTimeOut).Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
                // Fewer than two lines within motionTimeOut gives an empty string. That matches
                // neither "END" nor the MAP prefix, so callers treat it as failure.
                result = results.Length > 1 ? results[results.Length - 1] : string.Empty;
            }
            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Robot {0} : {1}", command, result));

            // Codes with no case in SetAlarmCode raise no alarm, but the reply is still logged and
            // returned.
            if (result.StartsWith("ERR") && Enum.TryParse(result.Split(' ')[1], out RobotAlarm error))
            {
                SetAlarmCode(error);
            }
            return result;
        }

        private bool ReadStatus()
        {
            lock (_thisLock)
            {
                // Only "STATUS 1" sets wafer present; any other second field counts as no wafer.
                string[] results = WriteRead("STATUS").Split(' ');
                if (results.Length == 2 && results[0] == "STATUS")
                {
                    _isWaferExist = results[1] == "1";
                    return true;
                }
                return false;
            }
        }

        private new string WriteRead(string command)
        {
            // Appends the CR terminator on send and strips trailing CRs from the reply.
            return base.WriteRead(command + "\r").TrimEnd('\r');
        }

        private WaferInfoManager.WaferNumbers GetWaferNumber(StageList stage, int slot)
        {
            switch (stage)
            {
                case StageList.Port1:
                    // Slot is 1-based here: Port1 slot 1 is 0 and Port2 slot 1 is 25. MappingSeq
                    // indexes from 0 instead.
                    return (WaferInfoManager.WaferNumbers)(slot - 1);
                case StageList.Port2:
                    return (WaferInfoManager.WaferNumbers)(25 + slot - 1);
                case StageList.Chamber:
                    return WaferInfoManager.WaferNumbers.Chamber;
                default:
                    // Align and AlignFlip both resolve to PreAligner.
                    return WaferInfoManager.WaferNumbers.PreAligner;
            }
        }

        /// <summary> Wafer 가 옮겨지면 WaferInfo 도 함께 옮긴다 </summary>
        private void MoveWaferInfo(WaferInfoManager.WaferNumbers from, WaferInfoManager.WaferNumbers to)
        {
            // The destination is written before the source is cleared; the reverse order would
            // copy the blank record.
            _equipment.waferInfoManager.SetWaferInfo(to, _equipment.waferInfoManager.GetWaferInfo(from));
            _equipment.waferInfoManager.SetWaferInfo(from, new WaferInfo());
        }

        private void SetAlarmCode(RobotAlarm errorCode)
        {
            switch (errorCode)
            {
                case RobotAlarm.ERR_NO_WAFER_BEFORE_PUT:
                case RobotAlarm.ERR_NO_WAFER_AFTER_GET:
                case RobotAlarm.ERR_NO_WAFER_DURING_GET:
                case RobotAlarm.ERR_WAFER_OUT:
                case RobotAlarm.ERR_WAFER_SLIP:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0074_ROBOT_HAS_NOT_WAFER);
                    break;
                case RobotAlarm.ERR_WAFER_BEFORE_GET:
                case RobotAlarm.ERR_WAFER_AFTER_PUT:
                case RobotAlarm.ERR_WAFER_DURING_PUT:
                    _equipment.alarmManager.Occur(AlarmCode.AL_0077_ROBOT_HAS_WAFER);
                    break;
            }
        }
        #endregion
    }
}
