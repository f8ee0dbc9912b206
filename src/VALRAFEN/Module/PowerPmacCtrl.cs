/*
 * Wraps the native Power PMAC library through P/Invoke and keeps a per-axis cache of position,
 * speed, status bits, configuration and teach data, indexed by PmacAxis cast to int and sized to
 * MAX_AXIS. The constructor first loads axis settings from an XML file into m_AxisAllList and the
 * per-axis arrays, then starts a thread running DataUpdate. That loop connects through Open and
 * Connect when not connected. When connected, it polls every axis with one text command through
 * PMACSendData, parses each reply with ParsingAxisData and raises hardware limit alarms; a failed
 * pass disconnects so the next pass reconnects. Motion and servo methods convert user units with
 * the per-axis scale factor and send command strings through the same lock-guarded PMACSendData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

using System.Threading;

namespace VALRAFEN.Module
{
    /*<summary>
     * Power PMAC 제어 클래스
     *</summary>*/
    public class PowerPmacCtrl
    {
        /// <summary>
        /// Library name that every DllImport below binds to; it is loaded on the first native call,
        /// so a missing DLL first shows up as an exception inside GetDeviceID or a later call.
        /// </summary>
        private const string dllName = "PowerPmac32.dll";

        public const uint WM_MESSAGE_DOWNLOAD = 4630;
        public const uint WM_MESSAGE_RECEIVE = 4631;
        /// <summary>
        /// Dotted address text last passed to GetDeviceID; _ipAddress holds the packed 32-bit form
        /// handed to DTKPowerPmacOpen.
        /// </summary>
        private string _ip;
        private uint _ipAddress;

        private Equipment _equipment;

        /// <summary>
        /// Static, so a single lock is shared by all PowerPmacCtrl instances; PMACSendData holds it
        /// around each native request and response so the polling thread and caller threads never
        /// interleave commands on the device.
        /// </summary>
        private static object _objLock = new object(); //thread용 lock object

        /// <summary>
        /// Created in ThreadInit and started from the constructor to run DataUpdate; IsBackground
        /// is left at its default, so this is a foreground thread and its loop only ends when the
        /// equipment reports disposed.
        /// </summary>
        Thread PmacThread;
        Thread SimulationThread;

        #region External Functions
        /// <summary>
        /// Every native call returns a uint status that the callers compare with DTK_ERROR_TYPE
        /// values, where DE_NO_ERROR means success; text goes in as null-terminated byte arrays, as
        /// PMACSendData builds them.
        /// </summary>
        [DllImport(dllName)]
        public static extern uint DTKPowerPmacOpen(uint dwIPAddress, uint uMode);
        [DllImport(dllName)]
        public static extern uint DTKPowerPmacClose(uint uDeviceID);
        [DllImport(dllName)]
        public static extern uint DTKGetDeviceCount(out Int32 pnDeviceCount);
        [DllImport(dllName)]
        public static extern uint DTKGetIPAddress(uint uDeviceID, out uint pdwIPAddress);
        [DllImport(dllName)]
        public static extern uint DTKConnect(uint uDeviceID);
        [DllImport(dllName)]
        public static extern uint DTKDisconnect(uint uDeviceID);
        [DllImport(dllName)]
        public static extern uint DTKIsConnected(uint uDeviceID, out Int32 pbConnected);
        [DllImport(dllName)]
        public static extern uint DTKSetEchoMode(uint uDeviceID, uint uEchoMode);
        [DllImport(dllName)]
        public static extern uint DTKGetEchoMode(uint uDeviceID, out uint puEchoMode);
        /// <summary>
        /// Sends lpCommand and writes the reply into lpResponse, at most nLength bytes;
        /// PMACSendData is the only caller here and passes a 1024-byte buffer.
        /// </summary>
        [DllImport(dllName)]
        public static extern uint DTKGetResponseA(uint uDeviceID, byte[] lpCommand, byte[] lpResponse, Int32 nLength);
        [DllImport(dllName)]
        public static extern uint DTKSendCommandA(uint uDeviceID, byte[] lpCommand);
        [DllImport(dllName)]
        public static extern uint DTKAbort(uint uDeviceID);

        /// <summary>
        /// Callback signatures taken by the download and receive functions; a delegate handed to
        /// native code must stay referenced by the caller for as long as native code may invoke it,
        /// or the garbage collector can reclaim it.
        /// </summary>
        public delegate void PDOWNLOAD_PROGRESS(Int32 nPercent);
        public delegate void PDOWNLOAD_MESSAGE_A(string lpMessage);

        [DllImport(dllName)]
        public static extern uint DTKDownloadA(uint uDeviceID, byte[] lpDownload, uint uDowoload, IntPtr hDownloadWnd, PDOWNLOAD_PROGRESS lpDownloadProgress, PDOWNLOAD_MESSAGE_A lpDownloadMessage);

        public delegate void PRECEIVE_PROC_A(string lpReveive);

        [DllImport(dllName)]
        public static extern uint DTKSetReceiveA(uint uDeviceID, IntPtr hReceiveWnd, PRECEIVE_PROC_A lpReveiveProc);

        /// <summary>
        /// User memory accessors addressed by index or address; each returns a status code like the
        /// other native calls.
        /// </summary>
        [DllImport(dllName)]
        public static extern uint DTKGetUserMem(uint uDeviceID, uint uAddress, Int32 nSize, sbyte[] pValue);
        [DllImport(dllName)]
        public static extern uint DTKSetUserMem(uint uDeviceID, uint uAddress, Int32 nSize, sbyte[] pValue);
        [DllImport(dllName)]
        public static extern uint DTKGetUserMemChar(uint uDeviceID, Int32 nIndex, out byte pchValue);
        [DllImport(dllName)]
        public static extern uint DTKSetUserMemChar(uint uDeviceID, Int32 nIndex, byte chValue);
        [DllImport(dllName)]
        public static extern uint DTKGetUserMemShort(uint uDeviceID, Int32 nIndex, out short pnValue);
        [DllImport(dllName)]
        public static extern uint DTKSetUserMemShort(uint uDeviceID, Int32 nIndex, short nValue);
        [DllImport(dllName)]
        public static extern uint DTKGetUserMemInteger(uint uDeviceID, Int32 nIndex, out int pnValue);
        [DllImport(dllName)]
        public static extern uint DTKSetUserMemInteger(uint uDeviceID, Int32 nIndex, int nValue);
        [DllImport(dllName)]
        public static extern uint DTKGetUserMemUInteger(uint uDeviceID, Int32 nIndex, out uint puValue);
        [DllImport(dllName)]
        public static extern uint DTKSetUserMemUInteger(uint uDeviceID, Int32 nIndex, uint uValue);
        [DllImport(dllName)]
        public static extern uint DTKGetUserMemFloat(uint uDeviceID, Int32 nIndex, out float pfVlaue);
        [DllImport(dllName)]
        public static extern uint DTKSetUserMemFloat(uint uDeviceID, Int32 nIndex, float fValue);
        [DllImport(dllName)]
        public static extern uint DTKGetUserMemDouble(uint uDeviceID, Int32 nIndex, out double pdValue);
        [DllImport(dllName)]
        public static extern uint DTKSetUserMemDouble(uint uDeviceID, Int32 nIndex, double dValue);
        #endregion


        #region Port & Communication Status
        /// <summary>
        /// 9999 is the sentinel for "no device assigned"; Connect overwrites it only after
        /// DTKConnect succeeds, and DisConnect refuses to do anything while it is still 9999.
        /// </summary>
        private uint _deviceID = 9999;
        /// <summary>
        /// The only flag IsOpen reports; Connect sets it on success, while DisConnect and the
        /// not-connected error branches of Connect clear it.
        /// </summary>
        private bool m_bConnected = false;
        #endregion

        /***************************************************/
        /******Start - Axis Status Control Parameter********/
        /***************************************************/
        //Status
        private double[] m_dAxisActualPos = new double[(int)PmacAxis.MAX_AXIS];
        /// <summary>
        /// Written by ParsingAxisData on every poll; actual position and speed are stored in user
        /// units (divided by the scale factor), while the home position is stored raw as read.
        /// </summary>
        private double[] m_dAxisHomePos = new double[(int)PmacAxis.MAX_AXIS];
        private double[] m_dAxisActualVel = new double[(int)PmacAxis.MAX_AXIS];
        /// <summary>
        /// Indexed [axis, AxisStatus]; filled from the low status word bits and the two homing
        /// flags in each reply.
        /// </summary>
        private bool[,] m_bAxisStatus = new bool[(int)PmacAxis.MAX_AXIS, (int)AxisStatus.enMax];
        private int[] m_nUmacAddress = new int[(int)PmacAxis.MAX_AXIS];

        //Configuration
        private int[] m_nAxisPMacNo = new int[(int)PmacAxis.MAX_AXIS];
        /// <summary>
        /// Configuration copied from m_AxisAllList by LoadMotorData; m_nAxisPMacNo holds the motor
        /// number that every command string is built with.
        /// </summary>
        private int[] m_nAxisEnumNo = new int[(int)PmacAxis.MAX_AXIS];
        private int[] m_nIValueAxisNo = new int[(int)PmacAxis.MAX_AXIS];
        /// <summary>
        /// Controller counts per user unit: readings are divided by it and commands are multiplied
        /// by it. For example, with a scale of 1000, a position of 2.5 is sent as 2500.
        /// </summary>
        private double[] m_dScaleFactor = new double[(int)PmacAxis.MAX_AXIS];
        /// <summary>
        /// Timeout and homing values are stored as read from the file; the code here only sets them
        /// and returns them through getters.
        /// </summary>
        private int[] m_nAxisTimeOut = new int[(int)PmacAxis.MAX_AXIS];
        private int[] m_nAxisHommingTimeOut = new int[(int)PmacAxis.MAX_AXIS];
        private double[] m_dAxisHommingSpeed = new double[(int)PmacAxis.MAX_AXIS];
        private string[] m_strAxisName = new string[(int)PmacAxis.MAX_AXIS];

        //Control
        private double[] m_dAxisSWPlusLimit = new double[(int)PmacAxis.MAX_AXIS];
        /// <summary>
        /// Software limits are only loaded and exposed through getters; m_dTargetPos and
        /// m_dTargetSpeed hold the last position and speed commanded by MoveAbs or MoveRel, in user
        /// units.
        /// </summary>
        private double[] m_dAxisSWMinusLimit = new double[(int)PmacAxis.MAX_AXIS];
        private double[] m_dTargetPos = new double[(int)PmacAxis.MAX_AXIS];
        private double[] m_dTargetSpeed = new double[(int)PmacAxis.MAX_AXIS];

        //Teach Data
        private double[] m_dTeachPosX = new double[(int)EnTeachData.enMaxX];
        /// <summary>
        /// Teach tables per axis, holding position, velocity and acceleration per EnTeachData
        /// index; entry j of an axis's TeachList in the file lands at index j here.
        /// </summary>
        private double[] m_dTeachPosY = new double[(int)EnTeachData.enMaxY];
        private double[] m_dTeachPosT = new double[(int)EnTeachData.enMaxT];
        private double[] m_dTeachVelX = new double[(int)EnTeachData.enMaxX];
        private double[] m_dTeachVelY = new double[(int)EnTeachData.enMaxY];
        private double[] m_dTeachVelT = new double[(int)EnTeachData.enMaxT];
        private double[] m_dTeachAccX = new double[(int)EnTeachData.enMaxX];
        private double[] m_dTeachAccY = new double[(int)EnTeachData.enMaxY];
        private double[] m_dTeachAccT = new double[(int)EnTeachData.enMaxT];
        /// <summary>
        /// One AxisInfo per axis, in PmacAxis order; Open requires at least MAX_AXIS entries,
        /// SaveMotorData writes this list back, and the In...Position checks read teach positions
        /// from it rather than from the teach arrays.
        /// </summary>
        public List<AxisInfo> m_AxisAllList = new List<AxisInfo>();


        /// <summary>
        /// Loading settings before the thread starts means the first Open sees the loaded list. If
        /// the load fails before the list is assigned, it stays empty, so Open keeps returning
        /// false and DataUpdate raises AL_0060 about once per second.
        /// </summary>
        public PowerPmacCtrl(Equipment equipment)
        {
            _equipment = equipment;
            LoadMotorData();
            ThreadInit();
            ThreadStart();
        }

        /************************************/
        /******Start - Thread Function*******/
        /************************************/
        private void ThreadInit()
        {
            PmacThread = new Thread(DataUpdate);
        }

        private void ThreadStart()
        {
            PmacThread.Start();
        }
        /************************************/
        /******End - Thread Function*********/
        /************************************/


        // @note - 아래함수 코드는 사실 필요 없는 코드,
        // 그러나 DTKPowerPmacOpen 전에, ip를 활용 명시적 대입을 하고 있어, 불가피하게 생성
        private int GetDeviceID(string ip, DTK_MODE_TYPE type)
        {
            try
            {
                _ip = ip;

                // Packs "a.b.c.d" as a<<24 | b<<16 | c<<8 | d, so the first part lands in the top
                // byte (a first part of 10 contributes 167772160). Fewer than four parts or
                // non-numeric text throws, which is logged and returned as -1.
                string[] splitIpAdd = _ip.Split('.');
                _ipAddress = Convert.ToUInt32(splitIpAdd[0]) << 24 |
                    Convert.ToUInt32(splitIpAdd[1]) << 16 |
                    Convert.ToUInt32(splitIpAdd[2]) << 8 |
                    Convert.ToUInt32(splitIpAdd[3]);

                // The device handle from the native open call is cast to int; Connect treats only
                // -1 as failure.
                return (int)DTKPowerPmacOpen(_ipAddress, (uint)type);
            }
            catch(Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// Returns true at once if already flagged connected, without opening another handle.
        /// Otherwise it opens a handle, connects, and stores the handle as _deviceID only on
        /// success.
        /// </summary>
        private bool Connect(string ip, DTK_MODE_TYPE type = DTK_MODE_TYPE.DM_GPASCII)
        {
            if (IsOpen() == true) return true;

            int deviceid = GetDeviceID(ip, type);
            if (deviceid == -1)
            {
                // 장치 ID를 찾을 수 없음
                return false;
            }

            uint nReturn = DTKConnect((uint)deviceid);
            if (nReturn == (uint)DTK_ERROR_TYPE.DE_NO_ERROR)
            {
                _deviceID = (uint)deviceid;
                m_bConnected = true;
                return true;
            }
            else
            {
                // The listed codes differ only in whether the flag is cleared:
                // DE_ALREADY_CONNECTED leaves m_bConnected unchanged, while any other failure
                // still closes the handle and returns false.
                if (nReturn == (uint)DTK_ERROR_TYPE.DE_ALREADY_CONNECTED)
                {
                    //에러 : 이미 연결되어 있음
                }
                else if (nReturn == (uint)DTK_ERROR_TYPE.DE_NOT_CONNECTED)
                {
                    m_bConnected = false;
                    //에러 : 연결되어 있지 않음
                }
                else if (nReturn == (uint)DTK_ERROR_TYPE.DE_NO_EMULATOR)
                {
                    m_bConnected = false;
                    //에러 : POWER PMAC 에뮬레이터 설치되어 있지 않음
                }

                // Closes the handle opened by GetDeviceID, so a failed attempt does not leave it
                // open before the next retry from DataUpdate.
                DTKPowerPmacClose((uint)deviceid);
                return false;
            }
        }

        public bool DisConnect()
        {
            // _deviceID is not reset anywhere in this class, so this guard only applies before the
            // first successful Connect.
            if (_deviceID == 9999) return false; // 연결되어있지 않음;

            uint nReturn = DTKDisconnect(_deviceID);
            // The flag is cleared whatever the native call returns, so IsOpen turns false and
            // DataUpdate's next pass reconnects; the handle is closed in both branches below.
            m_bConnected = false;

            if (nReturn == (uint)DTK_ERROR_TYPE.DE_NO_ERROR)
            {
                DTKPowerPmacClose(_deviceID);
                return true;
            }
            else
            {
                if (nReturn == (uint)DTK_ERROR_TYPE.DE_NOT_CONNECTED)
                {
                    //에러 : 연결되어 있지 않음
                }
                else if (nReturn == (uint)DTK_ERROR_TYPE.DE_NO_EMULATOR)
                {
                    //에러 : POWER PMAC 에뮬레이터 설치되어 있지 않음
                }
                DTKPowerPmacClose(_deviceID);
                return false;
            }
        }

        /// <summary>
        /// Refuses to connect until the list holds an entry for every axis, as the comment above
        /// explains; it then connects to a fixed address in GPASCII mode.
        /// </summary>
        public bool Open()
        {
            // MotorData 가 없으면 (Scale 0) 축을 움직이지 않도록 연결하지 않는다 (AL_0060), LoadMotorData 후 연결
            if (m_AxisAllList.Count < (int)PmacAxis.MAX_AXIS) return false;

            return (Connect("192.168.0.200", DTK_MODE_TYPE.DM_GPASCII));
        }

        public bool IsOpen()
        {
            return (m_bConnected);
        }

        public bool PMACSendData(string Command, ref string sResponse)
        {
            bool bRet = false;

            try
            {
                // Taken inside the try block, so the early return false below still releases the
                // lock in finally.
                Monitor.Enter(_objLock);

                if (IsOpen() == false)
                {
                    return false;
                }

                // The trailing "\0" gives the native side a null-terminated ASCII command;
                // characters outside ASCII become '?'.
                byte[] bCommand = System.Text.Encoding.ASCII.GetBytes(Command + "\0");
                byte[] bResponse = new byte[1024];
                

                uint nReturn = PowerPmacCtrl.DTKGetResponseA(_deviceID, bCommand, bResponse, bResponse.GetLength(0));
                if (nReturn == (uint)DTK_ERROR_TYPE.DE_NO_ERROR)
                {
                    // The reply is decoded with the system default encoding, and TrimEnd strips
                    // the unused zero bytes of the 1024-byte buffer.
                    sResponse = System.Text.Encoding.Default.GetString(bResponse).TrimEnd('\0');
                    bRet = true;
                }
                else
                {
                    // Each known status code maps to its own alarm; codes below 1000 that are not
                    // listed raise no alarm but still return false.
                    if (nReturn == (uint)DTK_ERROR_TYPE.DE_NOT_CONNECTED)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0300_POWER_PMAC_NOT_CONNECTED);
                    }
                    else if (nReturn == (uint)DTK_ERROR_TYPE.DE_INVALID_DEVICE)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0301_POWER_PMAC_INVALID_DEVICE);
                    }
                    else if (nReturn == (uint)DTK_ERROR_TYPE.DE_INVALID_COMMAND)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0302_POWER_PMAC_INVALID_COMMAND);
                    }
                    else if (nReturn == (uint)DTK_ERROR_TYPE.DE_INVALID_RESPONSE)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0303_POWER_PMAC_INVALID_RESPONSE);
                    }
                    else if (nReturn == (uint)DTK_ERROR_TYPE.DE_DATA_REMAINS)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0304_POWER_PMAC_DATA_REAMINS);
                    }
                    else if (nReturn == (uint)DTK_ERROR_TYPE.DE_INVALID_CMD_LENGTH)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0305_POWER_PMAC_CMD_LENGTH_EXCEEDS);
                    }
                    else if (nReturn == (uint)DTK_ERROR_TYPE.DE_INVALID_RES_LENGTH)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0306_POWER_PMAC_RES_LENGTH_EXCEEDS);
                    }
                    else if (nReturn == (uint)DTK_ERROR_TYPE.DE_RUNNING_DOWNLOAD)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0307_POWER_PMAC_RUNNING_DOWNLOAD);
                    }
                    else if (nReturn >= 1000)
                    {
                        _equipment.alarmManager.Occur(AlarmCode.AL_0308_POWER_PMAC_ERROR);
                    }
                    // On a failed status the response is emptied, so a caller that parses it gets
                    // empty text. After an exception, the result is false and sResponse keeps
                    // whatever the caller passed in.
                    sResponse = string.Empty; ;
                    bRet = false;
                }
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
            }
            finally
            {
                Monitor.Exit(_objLock);
            }
            return (bRet);
        }

        /// <summary>
        /// These accessors index by (int)axis without a range check; a value outside 0..MAX_AXIS-1
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void SetAxisHomePos(PmacAxis axis, double dPos)
        {
            m_dAxisHomePos[(int)axis] = dPos;
        }

        public double GetAxisHomePos(PmacAxis axis)
        {
            return m_dAxisHomePos[(int)axis];
        }

        public void SetAxisActualPos(PmacAxis axis, double dPos)
        {
            m_dAxisActualPos[(int)axis] = dPos;
        }

        public double GetAxisActualPos(PmacAxis axis)
        {
            return m_dAxisActualPos[(int)axis];
        }

        public void SetAxisActualSpeed(PmacAxis axis, double dVel)
        {
            m_dAxisActualVel[(int)axis] = dVel;
        }

        public double GetAxisActualSpeed(PmacAxis axis)
        {
            return (m_dAxisActualVel[(int)axis]);
        }

        public void SetAxisStatus(PmacAxis axis, AxisStatus statusName, bool bstatusValue)
        {
            m_bAxisStatus[(int)axis, (int)statusName] = bstatusValue;
        }

        public bool GetAxisStatus(PmacAxis axis, AxisStatus statusName)
        {
            return (m_bAxisStatus[(int)axis, (int)statusName]);
        }

        public double GetAxisTargetPos(PmacAxis axis)
        {
            return m_dTargetPos[(int)axis];
        }

        public double GetAxisTargetSpeed(PmacAxis axis)
        {
            return m_dTargetSpeed[(int)axis];
        }

        public double GetMotorScaleFactor(PmacAxis axis)
        {
            return (m_dScaleFactor[(int)axis]);
        }

        private void SetAxisName(PmacAxis axis, string strName)
        {
            m_strAxisName[(int)axis] = strName;
        }
        public string GetAxisName(PmacAxis axis)
        {
            return m_strAxisName[(int)axis];
        }

        private void SetAxisPMacNum(PmacAxis axis, int axisNo)
        {
            m_nAxisPMacNo[(int)axis] = axisNo;
        }
        public int GetAxisPMacNum(PmacAxis axis)
        {
            return m_nAxisPMacNo[(int)axis];
        }

        private void SetAxisEnumNum(PmacAxis axis, int axisNo)
        {
            m_nAxisEnumNo[(int)axis] = axisNo;
        }
        public int GetAxisEnumNum(PmacAxis axis)
        {
            return m_nAxisEnumNo[(int)axis];
        }

        private void SetMotorScaleFactor(PmacAxis axis, double dValue)
        {
            m_dScaleFactor[(int)axis] = dValue;
        }

        /// <summary>
        /// Returns the value stored by SetAxisTimeOutSecond unchanged; no unit conversion is done
        /// in either direction.
        /// </summary>
        public int GetAxisTimeOutSecond(PmacAxis axis)
        {
            return m_nAxisTimeOut[(int)axis];
        }

        private void SetAxisTimeOutSecond(PmacAxis axis, int nMillisecond)
        {
            m_nAxisTimeOut[(int)axis] = nMillisecond;
        }
        public int GetAxisHommingTimeOutSecond(PmacAxis axis)
        {
            return m_nAxisHommingTimeOut[(int)axis];
        }

        private void SetAxisHommingTimeOutSecond(PmacAxis axis, int nMillisecond)
        {
            m_nAxisHommingTimeOut[(int)axis] = nMillisecond;
        }

        public double GetAxisHommingSpeed(PmacAxis axis)
        {
            return (m_dAxisHommingSpeed[(int)axis]);
        }

        private void SetAxisHommingSpeed(PmacAxis axis, double dSpeed)
        {
            m_dAxisHommingSpeed[(int)axis] = dSpeed;
        }

        public double GetAxisSWPlusLimit(PmacAxis axis)
        {
            return (m_dAxisSWPlusLimit[(int)axis]);
        }

        private void SetAxisSWPlusLimit(PmacAxis axis, double dMaxPos)
        {
            m_dAxisSWPlusLimit[(int)axis] = dMaxPos;
        }

        public double GetAxisSWMinusLimit(PmacAxis axis)
        {
            return (m_dAxisSWMinusLimit[(int)axis]);
        }

        private void SetAxisSWMinusLimit(PmacAxis axis, double dMinPos)
        {
            m_dAxisSWMinusLimit[(int)axis] = dMinPos;
        }


        public double[] GetAxisTeachData(PmacAxis axis, EnTeachData teach)
        {
            // Returns a new array of [position, velocity, acceleration]; an axis other than X, Y
            // or T gets zeros, and a teach index beyond that axis's table throws.
            double[] dData = new double[3];

            switch (axis)
            {
                case PmacAxis.X_Axis:
                    dData[0] = m_dTeachPosX[(int)teach];
                    dData[1] = m_dTeachVelX[(int)teach];
                    dData[2] = m_dTeachAccX[(int)teach];
                    break;
                case PmacAxis.Y_Axis:
                    dData[0] = m_dTeachPosY[(int)teach];
                    dData[1] = m_dTeachVelY[(int)teach];
                    dData[2] = m_dTeachAccY[(int)teach];
                    break;
                case PmacAxis.T_Axis:
                    dData[0] = m_dTeachPosT[(int)teach];
                    dData[1] = m_dTeachVelT[(int)teach];
                    dData[2] = m_dTeachAccT[(int)teach];
                    break;
            }

            return (dData);
        }

        private void SetAxisTeachData(PmacAxis axis, EnTeachData teach, double[] dData)
        {
            // Copies the three values out of dData, so the caller may reuse one buffer across
            // calls, as LoadMotorData does.
            switch (axis)
            {
                case PmacAxis.X_Axis:
                    m_dTeachPosX[(int)teach] = dData[0];
                    m_dTeachVelX[(int)teach] = dData[1];
                    m_dTeachAccX[(int)teach] = dData[2];
                    break;
                case PmacAxis.Y_Axis:
                    m_dTeachPosY[(int)teach] = dData[0];
                    m_dTeachVelY[(int)teach] = dData[1];
                    m_dTeachAccY[(int)teach] = dData[2];
                    break;
                case PmacAxis.T_Axis:
                    m_dTeachPosT[(int)teach] = dData[0];
                    m_dTeachVelT[(int)teach] = dData[1];
                    m_dTeachAccT[(int)teach] = dData[2];
                    break;
            }
        }

        public string LoadMotorData()
        {
            string strMsg = "";
            double[] dData = new double[3];

            try
            {
                string strExecutePath = "C:/VALRAFEN/Config/";
                string strLogPath = strExecutePath + "MotorData/";

                // Creates the folder when missing, but FileMode.Open below still throws
                // FileNotFoundException if the file is absent; that is caught and returned as a
                // failure message.
                if (!Directory.Exists(strLogPath) && (strLogPath != string.Empty)) Directory.CreateDirectory(strLogPath);

                string strFileName = strLogPath + "MotorData.xml";

                using (FileStream fs = new FileStream(strFileName, System.IO.FileMode.Open))
                {
                    System.Xml.Serialization.XmlSerializer sz = new System.Xml.Serialization.XmlSerializer(typeof(List<AxisInfo>));
                    // The deserialized list replaces the one Open checks; a file with fewer than
                    // MAX_AXIS entries makes the loop below throw ArgumentOutOfRangeException
                    // after copying the earlier axes.
                    m_AxisAllList = sz.Deserialize(fs) as List<AxisInfo>;
                    strMsg = "Servo Data Load Success! BoardNo:";
                }

                for (int i = 0; i < (int)PmacAxis.MAX_AXIS; i++)
                {
                    SetAxisPMacNum((PmacAxis)i, m_AxisAllList[i].AxisNo);
                    SetAxisEnumNum((PmacAxis)i, (int)m_AxisAllList[i].EnumAxisNo);
                    SetAxisName((PmacAxis)i, m_AxisAllList[i].Name);
                    SetMotorScaleFactor((PmacAxis)i, m_AxisAllList[i].Scale);
                    SetAxisTimeOutSecond((PmacAxis)i, m_AxisAllList[i].Timeout);
                    SetAxisHommingTimeOutSecond((PmacAxis)i, m_AxisAllList[i].HommingTimeout);
                    SetAxisHommingSpeed((PmacAxis)i, m_AxisAllList[i].HommingSpeed);
                    SetAxisSWPlusLimit((PmacAxis)i, m_AxisAllList[i].SWPlusLimit);
                    SetAxisSWMinusLimit((PmacAxis)i, m_AxisAllList[i].SWMinusLimit);

                    // Entry j becomes EnTeachData j; for example, the third entry (j = 2) fills
                    // index 2 of that axis's position, velocity and acceleration tables.
                    for (int j = 0; j < m_AxisAllList[i].TeachList.Count; j++)
                    {
                        dData[0] = m_AxisAllList[i].TeachList[j].Position;
                        dData[1] = m_AxisAllList[i].TeachList[j].Speed;
                        dData[2] = m_AxisAllList[i].TeachList[j].Accel;
                        SetAxisTeachData((PmacAxis)i, (EnTeachData)j, dData);
                    }
                }

            }
            catch (Exception ex)
            {
                strMsg = "Servo Data Load Fail! BoardNo: " + ex.Message;
            }

            return strMsg;
        }

        public bool SaveMotorData()
        {
            bool isSave = false;
            string strMsg = "";

            try
            {
                string strExecutePath = "C:/VALRAFEN/Config/";
                string strLogPath = strExecutePath + "MotorData/";

                if (!Directory.Exists(strLogPath) && (strLogPath != string.Empty))
                    Directory.CreateDirectory(strLogPath);

                string strFileName = strLogPath + "MotorData.xml";

                // FileMode.Create truncates any existing file. Only m_AxisAllList is serialized;
                // the per-axis arrays are not written back and no reload follows.
                using (FileStream fs = new FileStream(strFileName, System.IO.FileMode.Create))
                {
                    System.Xml.Serialization.XmlSerializer sz = new System.Xml.Serialization.XmlSerializer(typeof(List<AxisInfo>));
                    sz.Serialize(fs, m_AxisAllList);
                    isSave = true;
                    strMsg = "Servo Data Save Success! ";
                }
            }
            catch (Exception ex)
            {
                strMsg = "Servo Data Save Fail! BoardNo: " + ex.Message;
                isSave = false;
            }
            return isSave;
        }

        private void ParsingAxisData(PmacAxis axis, string strData)
        {
            string[] strValue;
            string[] strSaveData;
            string strReturn;
            uint trgMask = 0x80000000;
            uint chkVal = 0;
            int i = 0;
            double dUmacAddress;
            double dHomePos, dActPos, dUserData, dActSpeed;
            bool bData = false;

            // Expects one "name=value" line per requested item, in command order: ActPos, HomePos,
            // ActVel, Status[0], Mtr_StCompHome, Mtr_StIngHome. A missing line or a line without
            // '=' throws, and GetCtrlData reports that as false.
            strSaveData = strData.Split('\n');
            //Axis에 대한 UMAC PMAC Address를 불러옴
            strValue = strSaveData[i].Split('=');
            dUmacAddress = Convert.ToDouble(strValue[1]);
            i++;

            //Axis에 대한 HOME 위치를 불러옴
            strValue = strSaveData[i].Split('=');
            dHomePos = Convert.ToDouble(strValue[1]);
            SetAxisHomePos(axis, dHomePos);
            i++;

            //실제값 위치는 User Data에서 HomePos를 빼줌
            dUserData = dUmacAddress - dHomePos;
            dUserData /= GetMotorScaleFactor(axis);
            dUserData = Math.Round(dUserData, 4);
            SetAxisActualPos(axis, dUserData);

            //실제 속도는 5000분주 해줌
            strValue = strSaveData[i].Split('=');
            dActSpeed = Convert.ToDouble(strValue[1]);
            // Example: a raw ActVel of 2 with a scale of 1000 gives 2 * 5000 / 1000 = 10.
            dActSpeed = (dActSpeed * 5000) / GetMotorScaleFactor(axis);
            dActSpeed = Math.Round(dActSpeed, 4);
            SetAxisActualSpeed(axis, dActSpeed);
            i++;
            
            //Motor Status Low 
            strValue = strSaveData[i].Split('=');
            // The status word comes as hex with a '$' prefix and may end in CR; after stripping
            // both, "$80000000" parses to 0x80000000.
            strReturn = strValue[1].Replace("$", "");
            strReturn = strReturn.Replace("\r", "");
            chkVal = Convert.ToUInt32(strReturn, 16);
            i++;
            // Reads from bit 31 downward: the first non-skipped index takes bit 31, the next bit
            // 30, and so on. The skipped Servo and ErrStop indices consume no bit and keep their
            // previous AxisStatus values, and index j is written as AxisStatus j, so the two enums
            // line up by number.
            for (int j = 0; j < (int)EnStatusLowBit.MAX_STATUS_LOW; j++)
            {
                if (j == (int)EnStatusLowBit.Servo) continue;
                if (j == (int)EnStatusLowBit.ErrStop) continue;

                if ((chkVal & trgMask) != 0x00000000)
                    bData = true;
                else
                    bData = false;

                SetAxisStatus(axis, (AxisStatus)j, bData);
                // Halving the unsigned mask is a one-bit right shift.
                trgMask /= 2;
            }

            //Motor Status High
            //Mtr_StCompHome
            strValue = strSaveData[i].Split('=');
            // Only a value of exactly 1 counts as true; any other integer clears HomeComplete, and
            // non-numeric text throws.
            bData = Convert.ToInt32(strValue[1]) == 1;
            SetAxisStatus(axis, AxisStatus.HomeComplete, bData);
            i++;

            strValue = strSaveData[i].Split('=');
            bData = Convert.ToInt32(strValue[1]) == 1;
            SetAxisStatus(axis, AxisStatus.HomeInProgress, bData);
            i++;
            
        }

        public void DataUpdate()
        {
            // Runs until the equipment reports disposed; exceptions are logged and the loop
            // continues with the next pass.
            while (_equipment.IsDisposed == false)
            {
                try
                {
                    bool bReturn = true;

                    if (IsOpen())
                    {
                        //Axis Data Update
                        for (int i = 0; i < (int)PmacAxis.MAX_AXIS; i++)
                        {
                            // &= still polls the remaining axes after a failure, but one failed
                            // axis marks the whole pass as failed. With the 10 ms pause per axis,
                            // a pass takes at least MAX_AXIS * 10 ms plus communication time.
                            bReturn &= GetCtrlData((PmacAxis)i);
                            Thread.Sleep(10);
                        }
                        if (bReturn == false)
                        {
                            // Dropping the connection makes IsOpen false, so the next pass goes
                            // through Open and Connect again.
                            DisConnect();
                        }
                        else
                        {
                            // Limit alarms are checked only after every axis was parsed in this
                            // pass.
                            AlarmCheck();
                        }
                    }
                    else
                    {
                        
                        m_bConnected = false;
                        // Each failed attempt raises AL_0060 and waits one second, so reconnects
                        // are retried about once per second with no other limit.
                        if (Open() == false)
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0060_POWER_PMAC_DISCONNECTED);
                            Thread.Sleep(1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
                }
            }
        }

        private void AlarmCheck()
        {
            // Called once per successful pass, so a hardware limit flag that stays set is reported
            // to Occur on every pass.
            if (GetAxisStatus(Module.PmacAxis.Y_Axis, AxisStatus.NLimit_HW) == true)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0320_MOTOR_Y_NEGATIVE_LIMIT);
            }

            if (GetAxisStatus(Module.PmacAxis.Y_Axis, AxisStatus.PLimit_HW) == true)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0321_MOTOR_Y_POSITIVE_LIMIT);
            }

            if (GetAxisStatus(Module.PmacAxis.X_Axis, AxisStatus.NLimit_HW) == true)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0340_MOTOR_X_NEGATIVE_LIMIT);
            }

            if (GetAxisStatus(Module.PmacAxis.X_Axis, AxisStatus.PLimit_HW) == true)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0341_MOTOR_X_POSITIVE_LIMIT);
            }

            if (GetAxisStatus(Module.PmacAxis.T_Axis, AxisStatus.NLimit_HW) == true)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0360_MOTOR_T_NEGATIVE_LIMIT);
            }

            if (GetAxisStatus(Module.PmacAxis.T_Axis, AxisStatus.PLimit_HW) == true)
            {
                _equipment.alarmManager.Occur(AlarmCode.AL_0361_MOTOR_T_POSITIVE_LIMIT);
            }
        }

        private bool GetCtrlData(PmacAxis axis)
        {
            try
            {
                bool bReturn = false;
                // One command requests six values for the same motor number, in the order
                // ParsingAxisData reads them.
                string strCmd = string.Format("Motor[{0}].ActPos Motor[{1}].HomePos " +
                    "Motor[{2}].ActVel Motor[{3}].Status[0] Mtr_StCompHome({4})  "+
                    "Mtr_StIngHome({5})", GetAxisPMacNum(axis), GetAxisPMacNum(axis), GetAxisPMacNum(axis), GetAxisPMacNum(axis), GetAxisPMacNum(axis), GetAxisPMacNum(axis));
                string strResponse = "";

                // If the send fails, the response is empty, Split yields a single element, and
                // reading strValue[1] throws, so the method returns false through the catch; the
                // outcome depends on whether parsing succeeds.
                bReturn = PMACSendData(strCmd, ref strResponse);
                ParsingAxisData(axis, strResponse);
                return true;
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
                return false;
            }
        }

        public bool ServoOnOff(PmacAxis axis, bool bOn)
        {
            string strCmd = "";

            // Servo on or off is requested by assigning a command constant to Mtr_Cmd for the
            // motor number; the result is whether PMACSendData succeeded.
            if (bOn)
                strCmd = string.Format("Mtr_Cmd({0})=Mtr_010_ExeServoOn", GetAxisPMacNum(axis));
            else
                strCmd = string.Format("Mtr_Cmd({0})=Mtr_020_ExeServoOff", GetAxisPMacNum(axis));
            string strResponse = null;

            try
            {
                return PMACSendData(strCmd, ref strResponse);
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
            }
            return false;
        }

        public bool StartHomming(PmacAxis axis)
        {
            // Homing is requested through the same Mtr_Cmd assignment; the HomeInProgress and
            // HomeComplete flags from polling show its progress.
            string strCmd = string.Format("Mtr_Cmd({0})=Mtr_030_ExeHome", GetAxisPMacNum(axis));
            string strResponse = null;

            try
            {
                return PMACSendData(strCmd, ref strResponse);
            }
            catch(Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
            }
            return false;
        }

        public bool ClearError(PmacAxis axis)
        {
            string strCmd = string.Format("Mtr_Cmd({0})=Mtr_090_ExeErrClear", GetAxisPMacNum(axis));
            string strResponse = null;

            try
            {
                return PMACSendData(strCmd, ref strResponse);
            }
            catch (Exception ex)
            {

                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
            }
            return false;
        }

        public void ClearErrorAll()
        {
            // Results of the three calls are ignored, so a failure on one axis does not stop the
            // others.
            ClearError(PmacAxis.X_Axis);
            ClearError(PmacAxis.Y_Axis);
            ClearError(PmacAxis.T_Axis);
        }

        public bool MoveAbs(PmacAxis AxisID, double dPos, double dVel, double dAcc)
        {
            double dPosition, dSpeed;

            // Example: a position of 12.5 with a scale of 1000 is sent as 12500; a velocity of 50
            // becomes 50 * 1000 / 1000 = 50 for JogSpeed, and dAcc is passed to JogTa unchanged.
            dPosition = dPos * GetMotorScaleFactor(AxisID);

            dSpeed = (dVel * GetMotorScaleFactor(AxisID)) / 1000;

            // The targets are recorded in user units before sending, so they are updated even when
            // the command fails.
            m_dTargetPos[(int)AxisID] = dPos;
            m_dTargetSpeed[(int)AxisID] = dVel;

            string strCmd = string.Format("Motor[{0}].JogTa={1} Motor[{0}].JogSpeed={2} #{0}J={3}"
                                         , GetAxisPMacNum(AxisID), dAcc, dSpeed, dPosition);
            string strResponse = null;

            try
            {
                return PMACSendData(strCmd, ref strResponse);
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
            }
            return false;
        }

        public bool MoveRel(PmacAxis AxisID, double Pos, double Vel, double Acc)
        {
            double dPosition, dSpeed;

            // The offset is added to the cached actual position from the last poll. Example: an
            // actual position of 10.0 plus an offset of 2.5 gives a target of 12.5, sent as 12500
            // with a scale of 1000.
            Pos = Pos + GetAxisActualPos(AxisID);

            //scale factor
            dPosition = Pos * GetMotorScaleFactor(AxisID);
            
            //분주 
            dSpeed = (Vel * GetMotorScaleFactor(AxisID)) / 1000;

            m_dTargetPos[(int)AxisID] = Pos;
            m_dTargetSpeed[(int)AxisID] = Vel;

            string strCmd = string.Format("Motor[{0}].JogTa={1} Motor[{0}].JogSpeed={2} #{0}J={3}"
                                         , GetAxisPMacNum(AxisID), Acc, dSpeed, dPosition);
            string strResponse = null;

            try
            {
                return PMACSendData(strCmd, ref strResponse);
            }
            catch(Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
            }
            return false;
        }

        public bool MoveJog(PmacAxis AxisID, double Vel, MotionDirection dir)
        {
            double dSpeed = (Vel * GetMotorScaleFactor(AxisID)) / 1000;
            string strResponse = null;

            string strCmd = string.Format("Motor[{0}].JogSpeed={1}", GetAxisPMacNum(AxisID), dSpeed);
            // The speed command's result is ignored; if dir is neither Plus nor Minus, strCmd is
            // unchanged and the speed command is sent a second time.
            PMACSendData(strCmd, ref strResponse);
            if (dir == MotionDirection.Plus)
                strCmd = string.Format("#{0}J+", GetAxisPMacNum(AxisID));
            else if (dir == MotionDirection.Minus)
                strCmd = string.Format("#{0}J-", GetAxisPMacNum(AxisID));

            return PMACSendData(strCmd, ref strResponse);
        }

        public bool MoveStop(PmacAxis AxisID)
        {
            string strResponse = null;
            // The stop uses the Mtr_Cmd assignment like servo and homing; the result is whether
            // PMACSendData succeeded.
            string strCmd = string.Format("Mtr_Cmd({0})=Mtr_080_ExeStop", GetAxisPMacNum(AxisID));
            return PMACSendData(strCmd, ref strResponse);
        }

        public bool MoveXYTStop()
        {
            // Stops are sent to each axis in turn and their results are ignored, so this returns
            // true even if a send fails.
            MoveStop(PmacAxis.X_Axis);
            MoveStop(PmacAxis.Y_Axis);
            MoveStop(PmacAxis.T_Axis);
            return true;
        }

        public bool IsLoadPosition()
        {
            bool bPosX;
            bool bPosY;
            bool bPosT;

            // The Load teach position comes from m_AxisAllList and is compared with the cached
            // actual position using the default ±1.0 window; all three axes must be inside.
            bPosX = InpositionCheck(m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Load].Position, GetAxisActualPos(PmacAxis.X_Axis));
            bPosY = InpositionCheck(m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.Load].Position, GetAxisActualPos(PmacAxis.Y_Axis));
            bPosT = InpositionCheck(m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.Load].Position, GetAxisActualPos(PmacAxis.T_Axis));

            return (bPosX & bPosY & bPosT);
        }

        public bool IsCenterPosition()
        {
            bool bPosX;
            bool bPosY;
            bool bPosT;


            // Same check against the General teach entry; the result can only be as current as the
            // last poll pass.
            bPosX = InpositionCheck(m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.General].Position, GetAxisActualPos(PmacAxis.X_Axis));
            bPosY = InpositionCheck(m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.General].Position, GetAxisActualPos(PmacAxis.Y_Axis));
            bPosT = InpositionCheck(m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.General].Position, GetAxisActualPos(PmacAxis.T_Axis));


            return (bPosX & bPosY & bPosT);
        }

        //출력 파워미터 위치
        public bool IsPowerMeterPosition()
        {
            bool bPosX;
            bool bPosY;
            bool bPosT;
            // Same three-axis check against the PowermeterPosition teach entry.
            bPosX = InpositionCheck(m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Position, GetAxisActualPos(PmacAxis.X_Axis));
            bPosY = InpositionCheck(m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Position, GetAxisActualPos(PmacAxis.Y_Axis));
            bPosT = InpositionCheck(m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Position, GetAxisActualPos(PmacAxis.T_Axis));

            return (bPosX & bPosY & bPosT);
        }


        //정렬셀 위치
        public bool IsAlignPosition()
        {
            bool bPosX;
            bool bPosY;
            bool bPosT;
            // Same three-axis check against the Align teach entry.
            bPosX = InpositionCheck(m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Align].Position, GetAxisActualPos(PmacAxis.X_Axis));
            bPosY = InpositionCheck(m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.Align].Position, GetAxisActualPos(PmacAxis.Y_Axis));
            bPosT = InpositionCheck(m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.Align].Position, GetAxisActualPos(PmacAxis.T_Axis));

            return (bPosX & bPosY & bPosT);
        }

        //광특성분석기 위치
        public bool IsBeamProfilePosition()
        {
            bool bPosX;
            bool bPosY;
            bool bPosT;
            // Same three-axis check against the BeamProfilePosition teach entry.
            bPosX = InpositionCheck(m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Position, GetAxisActualPos(PmacAxis.X_Axis));
            bPosY = InpositionCheck(m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Position, GetAxisActualPos(PmacAxis.Y_Axis));
            bPosT = InpositionCheck(m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Position, GetAxisActualPos(PmacAxis.T_Axis));

            return (bPosX & bPosY & bPosT);
        }

        /// <summary>
        /// 이동 위치 확인
        /// </summary>
        /// <param name="tagetPosition"></param>
        /// <param name="currentPosition"></param>
        /// <param name="inpositionRange"></param>
        /// <returns></returns>
        public bool InpositionCheck(double tagetPosition, double currentPosition, double inpositionRange = 1.0)
        {
            // The window is inclusive: with a target of 10 and a range of 1, values from 9.0 to
            // 11.0 return true and 11.0001 returns false.
            if (tagetPosition - inpositionRange <= currentPosition && currentPosition <= tagetPosition + inpositionRange)
                return true;
            else
                return false;
        }
    }
}
