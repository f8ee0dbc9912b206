/*
 * Serial-port base class for devices driven by command strings or bytes. Derived classes send
 * commands through the protected Write and WriteRead methods and collect replies through Read.
 * Every transfer holds thisLock for its whole length and sets the lockCheck flag, so only one
 * exchange runs at a time on a port. Replies are polled with ReadExisting and appended to
 * _receivedData by CheckTerminator until the Terminator string arrives, or after the first chunk
 * when Terminator is null. Failures are written to the equipment exception log instead of being
 * thrown, and the port must be opened with Open before any transfer.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace VALRAFEN.Module
{
    /// <summary>
    /// Cannot be created directly; a derived class adds the device commands on top of the shared
    /// transfer methods.
    /// </summary>
    public abstract class ComPort
    {
        /// <summary>
        /// COM Port Instance
        /// </summary>

        object thisLock;
        /// <summary>
        /// Set while a transfer is in progress inside thisLock; entrants wait on Monitor.Wait until
        /// the finally block clears it and pulses.
        /// </summary>
        bool lockCheck;
        protected System.IO.Ports.SerialPort serialPort;


        private string _terminator;
        /// <summary>
        /// Holds the reply as it builds up across chunks; each WriteRead clears it, and only
        /// CheckTerminator appends to it.
        /// </summary>
        private string _receivedData;
        /// <summary>
        /// Fixed pause after writing a command before polling starts; the read timeout is measured
        /// from the end of this pause.
        /// </summary>
        private double _receiveWaitSeconds;

        /// <summary>
        /// Port is open
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // The null check keeps IsOpen usable even when serialPort is unset; PortName has
                // no such guard.
                if (serialPort == null) return false;
                else return serialPort.IsOpen;
            }
        }

        /// <summary>
        /// Port name
        /// </summary>
        public string PortName { get { return serialPort.PortName; ; } }

        /// <summary>
        /// Terminator String for response stream
        /// </summary>
        public string Terminator { get { return _terminator; } set { _terminator = value; } }

        /// <summary>
        /// Wait for receive next character
        /// </summary>
        public double ReceiveWaitSeconds { get { return _receiveWaitSeconds; } set { _receiveWaitSeconds = value; } }


        /// <summary>
        /// Constractor
        /// </summary>
        /// <param name="portName">Port name</param>
        public ComPort(string portName = "COM1")
        {
            thisLock = new object();
            serialPort = new SerialPort();
            serialPort.PortName = portName;
            // Defaults are 9600 baud, 8 data bits, no parity, one stop bit and no handshake; a
            // derived class can change serialPort before calling Open.
            serialPort.BaudRate = 9600;
            serialPort.DataBits = 8;
            serialPort.Parity = Parity.None;
            serialPort.StopBits = StopBits.One;
            serialPort.Handshake = Handshake.None;
            // ReadTimeout is also the limit used by the manual polling loops in WriteRead, so the
            // reply must be complete within 500 ms after the ReceiveWaitSeconds pause.
            serialPort.ReadTimeout = 500;
            serialPort.WriteTimeout = 500;
            // CRLF ends a reply unless Terminator is set to null, in which case CheckTerminator
            // accepts the first chunk as the whole reply.
            Terminator = "\r\n";
        }

        /// <summary>
        /// Gets the array of serial port names for the current computer.
        /// </summary>
        /// <returns>An array of serial port names for the current computer.</returns>
        public static string[] GetExistPortNames()
        {
            return SerialPort.GetPortNames();
        }
        /// <summary>
        /// Open a new serial port connection.
        /// </summary>
        /// <returns>Serial port open result</returns>
        public bool Open()
        {
            try
            {
                // Any exception is logged and turned into false, so callers must check the result
                // before sending commands.
                serialPort.Open();
                return true;
            }
            catch (Exception e)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Close the port connection, set the IsOpen property to false, 
        /// and release the SerialPort object's reference to the underlying 
        /// Stream and IO Ports.
        /// </summary>
        /// <returns>Serial port close result</returns>
        public bool Close()
        {
            try
            {
                // Failures are logged and reported as false, the same way Open handles them.
                serialPort.Close();
                return true;
            }
            catch (Exception e)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Write and read data
        /// </summary>
        /// <param name="command">Write command string</param>
        /// <returns>read data</returns>
        protected string WriteRead(string command)
        {
            string rtn = string.Empty;
            // The monitor is held for the whole exchange; lockCheck with Wait and Pulse marks the
            // busy state and wakes one waiting caller when the exchange ends.
            lock (thisLock)
            {
                while (lockCheck) Monitor.Wait(thisLock);
                try
                {
                    lockCheck = true;
                    _receivedData = string.Empty;
                    // Stale bytes left from an earlier reply are read and discarded so they cannot
                    // be taken as the answer to this command.
                    if (serialPort.BytesToRead > 0) serialPort.ReadExisting();
                    serialPort.BaseStream.Flush();
                    serialPort.Write(command);

                    // The first loop only idles. With ReceiveWaitSeconds 0.05 the device gets
                    // about 50 ms before the port is inspected, and start is then reset so the
                    // timeout below counts from that point.
                    DateTime start = DateTime.Now;
                    while (true)
                    {
                        if ((DateTime.Now - start).TotalSeconds > ReceiveWaitSeconds)
                        { start = DateTime.Now; break; }
                        Thread.Sleep(1);
                    }

                    while (true)
                    {
                        if (serialPort.BytesToRead > 0)
                        {
                            // rtn holds only the latest chunk; the full reply is built in
                            // _receivedData and copied into rtn once the terminator is seen.
                            rtn = serialPort.ReadExisting();
                            //동기화 문제 개선을 위해 terminator ("\r\n") 수신시 값을 대입
                            if (CheckTerminator(rtn))
                            {
                                // With a null Terminator every chunk counts as complete. While
                                // more bytes are already waiting, the loop reads again and appends
                                // them, skipping the timeout check and the sleep on that pass.
                                if (Terminator == null && serialPort.BytesToRead > 0) { continue; }
                                rtn = _receivedData;
                                break;
                            }
                        }
                        // If ReadTimeout is 500 and no terminator arrives within 500 ms after the
                        // pause, a TimeoutException is thrown and handled by the catch below.
                        if ((DateTime.Now - start).TotalMilliseconds > serialPort.ReadTimeout)
                        {
                            throw new TimeoutException("receieve timeout");
                        }
                        Thread.Sleep(1);
                    }
                    return rtn;
                }
                catch (Exception e)
                {
                    // On any failure the port, command, last raw chunk and message are logged.
                    // That chunk, or an empty string, is returned instead of throwing.
                    EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace + "\r\n" + serialPort.PortName + " port, command : " + command + ", received data : " + rtn + ", " + e.Message);
                    return rtn;
                }
                finally
                {
                    // Runs on every exit path, so a failed exchange does not leave the port marked
                    // busy.
                    lockCheck = false;
                    Monitor.Pulse(thisLock);
                }
            }
        }

        /// <summary>
        /// Write only data
        /// </summary>
        /// <param name="command">Write command string</param>
        protected void Write(string command)
        {
            // Uses the same exclusion as WriteRead, but drains no input and waits for no reply;
            // exceptions are logged and dropped.
            lock (thisLock)
            {
                while (lockCheck) Monitor.Wait(thisLock);
                try
                {
                    lockCheck = true;
                    serialPort.Write(command);
                }
                catch (Exception e)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                }
                finally
                {
                    lockCheck = false;
                    Monitor.Pulse(thisLock);
                }
            }
        }

        /// <summary>
        /// Write and read data
        /// </summary>
        /// <param name="command">Write command bytes</param>
        /// <returns>read data</returns>
        protected string WriteRead(byte[] command)
        {
            // Byte form of WriteRead, with the same drain, pause and polling. The payload is
            // written raw, and the reply is still returned as text from ReadExisting.
            string rtn = string.Empty;
            lock (thisLock)
            {
                while (lockCheck) Monitor.Wait(thisLock);
                try
                {
                    lockCheck = true;
                    _receivedData = string.Empty;
                    if (serialPort.BytesToRead > 0) serialPort.ReadExisting();
                    serialPort.BaseStream.Flush();
                    serialPort.Write(command, 0, command.Length);

                    DateTime start = DateTime.Now;
                    while (true)
                    {
                        if ((DateTime.Now - start).TotalSeconds > ReceiveWaitSeconds)
                        { start = DateTime.Now; break; }
                        Thread.Sleep(1);
                    }
                    while (true)
                    {
                        if (serialPort.BytesToRead > 0)
                        {
                            rtn = serialPort.ReadExisting();

                            //수신 Terminator 없이 때문에 강제로 curTime 잡음.
                            if (CheckTerminator(rtn))
                            {
                                var curTime = (DateTime.Now - start).TotalMilliseconds;

                                rtn = _receivedData;
                                break;
                            }
                        }

                        if ((DateTime.Now - start).TotalMilliseconds > serialPort.ReadTimeout)
                        {
                            throw new TimeoutException(serialPort.PortName + " Port Receieve Timeout");
                        }
                        Thread.Sleep(1);
                    }
                    return rtn;
                }
                catch (Exception e)
                {
                    // Unlike the string overload, only the stack trace is logged here.
                    EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                    return rtn;
                }
                finally
                {
                    lockCheck = false;
                    Monitor.Pulse(thisLock);
                }
            }
        }

        /// <summary>
        /// Write only data
        /// </summary>
        /// <param name="command">Write command bytes</param>
        protected void Write(byte[] command)
        {
            lock (thisLock)
            {
                while (lockCheck) Monitor.Wait(thisLock);
                try
                {
                    lockCheck = true;
                    serialPort.Write(command, 0, command.Length);
                }
                catch (Exception e)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                }
                finally
                {
                    lockCheck = false;
                    Monitor.Pulse(thisLock);
                }
            }
        }

        /// <summary>
        /// Read data
        /// </summary>
        /// <param name="timeOutSec">timeout</param>
        /// <returns>read data</returns>
        protected string Read(double timeOutSec)
        {
            string rtn = string.Empty;
            // start is taken before the lock, so time spent waiting for another transfer counts
            // against timeOutSec.
            DateTime start = DateTime.Now;
            lock (thisLock)
            {
                while (lockCheck) Monitor.Wait(thisLock);
                try
                {
                    lockCheck = true;
                    // Polls without writing anything first; timeOutSec is in seconds, whereas
                    // ReadTimeout is in milliseconds.
                    while (true)
                    {
                        if (serialPort.BytesToRead > 0)
                        {
                            rtn = serialPort.ReadExisting();
                            if (CheckTerminator(rtn))
                            {
                                rtn = _receivedData;
                                break;
                            }
                        }

                        if ((DateTime.Now - start).TotalSeconds > timeOutSec)
                        {
                            throw new TimeoutException(serialPort.PortName + " Port Receieve Timeout");
                        }
                        Thread.Sleep(1);
                    }
                }
                catch (Exception e)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                    return rtn;
                }
                finally
                {
                    lockCheck = false;
                    Monitor.Pulse(thisLock);
                }
            }
            return rtn;
        }

        /// <summary>
        /// Appends the chunk to _receivedData and reports whether the reply is complete; text after
        /// the terminator in the same chunk is dropped.
        /// </summary>
        private bool CheckTerminator(string receivedData)
        {
            //Terminator가 없는 경우 한번만 읽기 때문에 무조건 return true
            if (Terminator == null)
            {
                _receivedData += receivedData;
                return true;
            }

            // Terminator 가 앞 Chunk 와 이번 Chunk 에 나뉘어 올 수 있으므로 앞 Chunk 의 끝에 이어서 찾는다 (idx 는 이번 Chunk 기준)
            int end = (_receivedData + receivedData).IndexOf(Terminator, Math.Max(0, _receivedData.Length - Terminator.Length + 1), StringComparison.Ordinal);
            if (end >= 0)
            {
                // idx is relative to the chunk and is negative when the terminator began in
                // earlier data; in the example idx = 2 - 3 = -1.
                int idx = end - _receivedData.Length;
                if (receivedData.Length == idx + Terminator.Length)
                {
                    _receivedData += receivedData;
                }
                else
                {
                    // Keeps the chunk up to the end of the terminator. In the example Remove(-1 +
                    // 2) leaves only "\n", _receivedData becomes "OK\r\n" and "XY" is discarded.
                    _receivedData += receivedData.Remove(idx + Terminator.Length);
                }
                return true;
            }
            else
            {
                // No terminator yet, so the whole chunk is kept and the caller polls again.
                _receivedData += receivedData;
                return false;
            }
        }
    }
}
