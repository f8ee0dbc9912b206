/*
 * Controls the attenuator's stepper motor through a text protocol on a serial port. Each command
 * is a short keyword, optionally followed by a number, and is sent with a carriage return; a reply
 * that echoes the keyword counts as success. A foreground thread started by the constructor polls
 * the controller every 50 ms with "pc" and "o". It copies speed, ramps, resolution, run state and
 * position into read-only properties, and raises a disconnection alarm when the port cannot be
 * opened. Angle and speed conversions use the SteppingResolution last read back, which starts as
 * FullStep. Write and WriteRead lock the instance, so polling and caller commands never interleave
 * on the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace VALRAFEN.Module
{
    public class Attenuator : ComPort
    {
        /// <summary>
        /// Member values are the microstep multipliers used in the angle and speed formulas, and
        /// they are also sent as the controller code. The exception is SixteenStep, which goes out
        /// and comes back as 6.
        /// </summary>
        public enum MicroSteppingResolution
        {
            FullStep = 0x01,
            HalfStep = 0x02,
            QuaterStep = 0x04,
            EightStep = 0x08,
            SixteenStep = 0x10
        };

        /// <summary>
        /// Filled from controller replies with Enum.Parse, which accepts a member name or its
        /// number, so a field of "3" means Running.
        /// </summary>
        public enum MotorRunState
        {
            Stopped,
            Accelerating,
            Decelerating,
            Running
        };

        private MotorRunState _motorState;
        private int _position;
        private int _speed;
        private int _accelerationValue;
        private int _decelerationValue;
        private MicroSteppingResolution _steppingResolution;
        private bool _motorEnable;
        private Equipment _equipment;

        /// <summary>
        /// Polling thread. It is not marked as a background thread, so it keeps running until the
        /// equipment reports IsDisposed.
        /// </summary>
        private Thread t_statusUpdate;

        /// <summary>
        /// Converts the polled Speed to degrees per second. At FullStep and Speed 65000 this is
        /// 14400000 / (78 × 1 × 535) ≈ 345.08. The division is floating point, so Speed 65535
        /// yields infinity rather than an exception.
        /// </summary>
        public double DegreePerSecondFromSpeed
        {
            get
            {
                return 14400000.0 / (78 * (int)SteppingResolution * (65535 - Speed));
            }
        }

        public int Position { get => _position; private set => _position = value; }

        public double Degree
        {
            get
            {
                // Position times degrees per step, rounded to 3 places. For example, 1000 steps at
                // FullStep gives 1000 × 0.0230769 = 23.077°.
                return Math.Round(Position * GetDegreefromSteppingResolution(), 3);
            }
        }

        public int Speed { get => _speed; private set => _speed = value; }

        public int AccelerationValue { get => _accelerationValue; private set => _accelerationValue = value; }

        public int DecelerationValue { get => _decelerationValue; private set => _decelerationValue = value; }

        public MicroSteppingResolution SteppingResolution { get => _steppingResolution; private set => _steppingResolution = value; }

        public bool MotorEnable { get => _motorEnable; private set => _motorEnable = value; }

        public MotorRunState MotorState { get => _motorState; private set => _motorState = value; }

        /// <summary>
        /// The port ends up as COM11 at 38400 baud, 8 data bits, no parity, one stop bit, with a
        /// 500 ms read timeout. Polling starts before the constructor returns.
        /// </summary>
        public Attenuator(Equipment equipment) : base("COM1")
        {
            serialPort.PortName = "COM11";
            serialPort.BaudRate = 38400;
            serialPort.Parity = Parity.None;
            serialPort.DataBits = 8;
            serialPort.StopBits = StopBits.One;
            serialPort.ReadTimeout = 500;
            ReceiveWaitSeconds = 0.5;
            Terminator = "\n\r";

            _steppingResolution = MicroSteppingResolution.FullStep;

            this._equipment = equipment;

            t_statusUpdate = new Thread(statusUpdate);
            t_statusUpdate.Start();
        }

        /// <summary>
        /// Each cycle refreshes settings and then status while the port is open. While the port is
        /// closed, it tries to reopen and raises AL_0053 if that fails. Once that alarm is in the
        /// occurred list, reopen attempts stop until it leaves the list.
        /// </summary>
        public void statusUpdate()
        {
            while (!this._equipment.IsDisposed)
            {
                try
                {
                    // The pause sits at the top of the try, so the continue below also waits 50 ms
                    // instead of spinning.
                    Thread.Sleep(50);

                    if (IsOpen)
                    {
                        ReadSettings();
                        ReadStatus();
                    }
                    else
                    {
                        if (_equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == Alarm.AlarmCode.AL_0053_ATTENUATOR_DISCONNECTED))
                        {
                            continue;
                        }

                        if (Open() == false)
                        {
                            _equipment.alarmManager.Occur(Alarm.AlarmCode.AL_0053_ATTENUATOR_DISCONNECTED);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any cycle is logged by stack trace, and the loop carries
                    // on.
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
            }
        }

        public void Home()
        {
            Write("zp");
        }

        public void Stop()
        {
            Write("st");
        }

        public void MoveAbsolute(float angle)
        {
            // Converts degrees to microsteps by truncating toward zero. For example, 10° at
            // FullStep is 10 / 0.0230769 = 433.3, which is sent as "g 433".
            int position = (int)(angle / GetDegreefromSteppingResolution());

            Write(string.Format("g {0}", position));
        }

        public void MoveAbsolute(int position)
        {
            Write(string.Format("g {0}", position));
        }

        public void MoveRelative(double angle)
        {
            int position = (int)(angle / GetDegreefromSteppingResolution());

            Write(string.Format("m {0}", position));
        }

        public void MoveRelative(int position)
        {
            Write(string.Format("m {0}", position));
        }

        public void JogPositive()
        {
            // A relative move of one less than int.MaxValue steps, so motion continues this way
            // until Stop is sent.
            Write("m 2147483646");
        }

        public void JogNegative()
        {
            Write("m -2147483646");
        }

        public bool IsAttenuatorAngleCorrect(float angle)
        {
            // Uses the same truncation as MoveAbsolute(float). It is therefore true only when the
            // polled Position equals exactly the step count that call would command.
            if (Position == (int)(angle / GetDegreefromSteppingResolution()))
            {
                return true;
            }
            return false;
        }

        public void SetMicroSteppingResolution(MicroSteppingResolution steppingResolution)
        {
            // The controller code for sixteenth stepping is 6, not the enum value 16; ReadSettings
            // maps it back.
            if (steppingResolution == MicroSteppingResolution.SixteenStep)
            {
                Write("r 6");
                return;
            }
            Write(string.Format("r {0}", (int)steppingResolution));
        }

        public double GetDegreefromSteppingResolution()
        {
            // Degrees per microstep are 360 / (78 × resolution × 200). FullStep gives 360 / 15600
            // ≈ 0.0230769°, and SixteenStep gives 360 / 249600 ≈ 0.00144°.
            return 360.0 / (78 * (int)SteppingResolution * 200.0);
        }

        public double GetDegreePerSecondFromSpeed(int speed)
        {
            return 14400000.0 / (78 * (int)SteppingResolution * (65535 - speed));
        }

        public int GetSpeedFromDegreePerSecond(double degreePerSecond)
        {
            // Inverse of GetDegreePerSecondFromSpeed, rounded up. For example, 100°/s at FullStep
            // gives 65535 − 14400000 / 7800 = 63688.85, so 63689. Rates below about 2.82°/s at
            // FullStep give results under 1, which SetSpeed clamps to 1.
            return (int)Math.Ceiling(65535 - (14400000 / (degreePerSecond * 78 * (int)SteppingResolution)));
        }

        public void SetAcceleration(int acceleration)
        {
            // Out-of-range values are clamped to 0–255 before sending; SetDeceleration does the
            // same.
            if (acceleration > 255)
            {
                acceleration = 255;
            }
            else if (acceleration < 0)
            {
                acceleration = 0;
            }
            Write(string.Format("a {0}", acceleration));
        }

        public void SetDeceleration(int deceleration)
        {
            if (deceleration > 255)
            {
                deceleration = 255;
            }
            else if (deceleration < 0)
            {
                deceleration = 0;
            }
            Write(string.Format("d {0}", deceleration));
        }

        public void SetSpeed(int speed)
        {
            // Clamped to 1–65000, which at FullStep spans about 2.82 to 345°/s.
            if (speed > 65000)
            {
                speed = 65000;
            }
            else if (speed < 1)
            {
                speed = 1;
            }
            Write(string.Format("s {0}", speed));
        }

        public void SaveSetting()
        {
            Write("ss");
        }

        public void ReadStatus()
        {
            string response;
            // Expects "<state>;<position>" after the echo. With fewer than two fields, nothing
            // changes.
            if (WriteRead("o", out response))
            {
                string[] split = response.Split(new char[] { ';' });

                if (split.Length < 2)
                {
                    return;
                }

                // An unknown state name makes Enum.Parse throw here uncaught. In the polling loop
                // it is logged there, and Position keeps its old value.
                MotorState = (MotorRunState)Enum.Parse(typeof(MotorRunState), split[0]);

                int position;
                // A non-numeric position leaves the out value at 0, and that 0 is stored.
                int.TryParse(split[1], out position);
                Position = position;
            }
            else
            {
            }
        }

        /// <summary>
        /// Takes MotorState, the ramps, Speed, SteppingResolution and MotorEnable from fields 1, 2,
        /// 3, 4, 8 and 9 of the "pc" reply. Replies under 25 fields are ignored. On a parse
        /// failure, fields assigned before it keep their new values.
        /// </summary>
        public void ReadSettings()
        {
            try
            {
                string response;
                if (WriteRead("pc", out response))
                {
                    string[] split = response.Split(new char[] { ';' });

                    if (split.Length < 25)
                    {
                        return;
                    }

                    bool motorEncoderDirection = (split[0] == "1");
                    MotorState = (MotorRunState)Enum.Parse(typeof(MotorRunState), split[1]);
                    AccelerationValue = int.Parse(split[2]);
                    DecelerationValue = int.Parse(split[3]);
                    Speed = int.Parse(split[4]);
                    int runCurrent = int.Parse(split[5]);
                    int restCurrent = int.Parse(split[6]);
                    int stallGuardThreshold = int.Parse(split[7]);

                    if (split[8] == "6")
                    {
                        SteppingResolution = MicroSteppingResolution.SixteenStep;
                    }
                    else
                    {
                        SteppingResolution = (MicroSteppingResolution)Enum.Parse(typeof(MicroSteppingResolution), split[8]);
                    }

                    MotorEnable = (split[9] == "1");
                }
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends a command, discards the reply text, and reports only whether the reply starts with
        /// the command's keyword. Terminator is cleared here, while WriteRead sets "\n\r". The
        /// shared lock stops another thread from switching it mid-exchange.
        /// </summary>
        public bool Write(string command)
        {
            lock (this)
            {
                Terminator = null;

                string returnMessage = WriteRead(command + "\r");

                // Only the keyword is compared. For "g 433", any reply beginning with "g" counts
                // as success.
                if (returnMessage.StartsWith(command.Split(new char[] { ' ' })[0]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool WriteRead(string command, out string receivedData)
        {
            lock (this)
            {
                Terminator = "\n\r";

                string returnMessage = WriteRead(command + "\r");

                if (returnMessage.StartsWith(command.Split(new char[] { ' ' })[0]))
                {
                    // Strips the echoed keyword and every "\n\r". For example, "o" with reply
                    // "o3;1200\n\r" yields "3;1200". On a mismatch the output is empty and the
                    // result is false.
                    receivedData = returnMessage.Remove(0, command.Split(new char[] { ' ' })[0].Length).Replace("\n\r", "");
                    return true;
                }
                receivedData = string.Empty;
                return false;
            }
        }
    }
}
