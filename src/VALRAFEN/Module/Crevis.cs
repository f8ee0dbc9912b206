/*
 * Mirrors the I/O points of a Modbus TCP node into four public dictionaries and writes outputs
 * back to it. The constructor gives every dictionary one entry per enum member and then starts a
 * polling thread. That thread reconnects when needed and otherwise refreshes digital inputs,
 * digital outputs, analog inputs and analog outputs in that order, dropping the connection as soon
 * as one block fails. All reads and both write methods take the same lock, so polling and callers
 * never interleave traffic on the shared client. Raw analog counts are divided by fixed divisors
 * before they are stored.
 */
namespace VALRAFEN.Module
{
    using EasyModbus;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    public class Crevis : ModbusClient
    {
        /// <summary>
        /// Owning equipment: its IsDisposed flag ends the polling loop, and its alarm manager
        /// records loss of connection.
        /// </summary>
        private Equipment _equipment;
        /// <summary>
        /// Background thread running statusUpdate, started at the end of the constructor.
        /// </summary>
        private Thread t_statusUpdate;
        /// <summary>
        /// Start addresses of the four I/O blocks. Each block is read from its start address for as
        /// many points as its enum has members, and the write methods add the enum value to these
        /// offsets.
        /// </summary>
        private int _digitalInputStartAddress = 0x40;
        private int _digitalOutputStartAddress = 0x1040;
        private int _analogInputStartAddress = 0;
        private int _analogOutputStartAddress = 0x800;

        /// <summary>
        /// Last values read from the device, one entry per enum member; they stay false or 0 until
        /// the first successful read.
        /// </summary>
        public Dictionary<DigitalInput, bool> DigitalInputs = new Dictionary<DigitalInput, bool>();
        public Dictionary<DigitalOutput, bool> DigitalOutputs = new Dictionary<DigitalOutput, bool>();
        public Dictionary<AnalogInput, double> AnalogInputs = new Dictionary<AnalogInput, double>();
        public Dictionary<AnalogOutput, double> AnalogOutputs = new Dictionary<AnalogOutput, double>();
        public Crevis(Equipment equipment)
        {
            this.IPAddress = equipment.systemParameter.CrevisIPAddress;

            foreach (DigitalInput inputItem in Enum.GetValues(typeof(DigitalInput)))
            {
                this.DigitalInputs.Add(inputItem, false);
            }
            foreach (DigitalOutput outputItem in Enum.GetValues(typeof(DigitalOutput)))
            {
                this.DigitalOutputs.Add(outputItem, false);
            }
            foreach (AnalogInput inputItem in Enum.GetValues(typeof(AnalogInput)))
            {
                this.AnalogInputs.Add(inputItem, 0);
            }
            foreach (AnalogOutput outputItem in Enum.GetValues(typeof(AnalogOutput)))
            {
                this.AnalogOutputs.Add(outputItem, 0);
            }
            // _equipment must be set before the thread starts, because statusUpdate reads it on
            // its very first pass.
            this._equipment = equipment;

            this.t_statusUpdate = new Thread(statusUpdate);
            this.t_statusUpdate.Start();
        }
        /// <summary>
        /// Serializes every Modbus transaction on this client between the polling thread and
        /// callers of WriteOutput and WriteAnalog.
        /// </summary>
        private object dataLock = new object();
        /// <summary>
        /// Polls every 10 ms until the equipment is disposed. A failed block read disconnects and
        /// skips the remaining blocks, so the next pass takes the reconnect branch. Exceptions are
        /// logged and the loop carries on.
        /// </summary>
        public void statusUpdate()
        {
            while (!this._equipment.IsDisposed)
            {
                try
                {
                    Thread.Sleep(10);
                    if (this.Connected)
                    {
                        if (this.ReadDigitalInputs() == false)
                        {
                            this.Disconnect();
                            continue;
                        }
                        if (this.ReadDigitalOutputs() == false)
                        {
                            this.Disconnect();
                            continue;
                        }
                        if (this.ReadAnalogInputs() == false)
                        {
                            this.Disconnect();
                            continue;
                        }
                        if (this.ReadAnalogOutputs() == false)
                        {
                            this.Disconnect();
                            continue;
                        }
                    }
                    else
                    {
                        // While the disconnect alarm is still listed, no reconnect is tried, so
                        // reconnection resumes only after that alarm is cleared elsewhere. A
                        // failed attempt raises the alarm again.
                        if (this._equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == AlarmCode.AL_0050_CREVIS_DISCONNECTED))
                        {
                            continue;
                        }
                        if (this.Connect() == false)
                        {
                            this._equipment.alarmManager.Occur(AlarmCode.AL_0050_CREVIS_DISCONNECTED);
                            continue;
                        }
                        // After a successful connect the pass ends, so the first reads happen on
                        // the next pass, 10 ms later.
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Wraps the base connect so that a failure comes back as false, with its stack trace
        /// logged, instead of as an exception.
        /// </summary>
        public bool Connect()
        {
            try
            {
                base.Connect();
                return true;
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                return false;
            }
        }

        public bool ReadDigitalInputs()
        {
            lock (this.dataLock)
            {
                try
                {
                    // Reads one coil per DigitalInput member (56) starting at 0x40. Index i is
                    // stored under the member whose value is i, which works because the values run
                    // from 0 to 55 without gaps.
                    bool[] readItems = this.ReadCoils(this._digitalInputStartAddress, Enum.GetValues(typeof(DigitalInput)).Length);
                    for (int i = 0; i < readItems.Length; i++)
                    {
                        this.DigitalInputs[(DigitalInput)i] = readItems[i];
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    return false;
                }
            }
        }
        public bool ReadDigitalOutputs()
        {
            lock (this.dataLock)
            {
                try
                {
                    // Reads the 40 DigitalOutput coils from 0x1040 in the same way. Member values
                    // run from 0 to 39 in declaration order, so a spare's value is its position
                    // and not the number in its name.
                    bool[] readItems = this.ReadCoils(this._digitalOutputStartAddress, Enum.GetValues(typeof(DigitalOutput)).Length);
                    for (int i = 0; i < readItems.Length; i++)
                    {
                        this.DigitalOutputs[(DigitalOutput)i] = readItems[i];
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    return false;
                }
            }
        }
        public bool ReadAnalogInputs()
        {
            lock (this.dataLock)
            {
                try
                {
                    // Reads four consecutive input registers, one per key, and assigns them in
                    // enum order: register 0 goes to MFC_FLOW_OUT and registers 1 to 3 go to
                    // SPARE_01 to SPARE_03. Their declared values 10, 20 and 30 play no part here.
                    int[] readItems = this.ReadInputRegisters(this._analogInputStartAddress, this.AnalogInputs.Keys.Count);
                    int tmpIdx = 0;
                    foreach (AnalogInput inputItem in Enum.GetValues(typeof(AnalogInput)))
                    {
                        // The raw count is divided by 1638 and rounded to two places; for example,
                        // 8190 gives 5.0 and 1638 gives 1.0.
                        this.AnalogInputs[inputItem] = Math.Round(readItems[tmpIdx] / 1638.0, 2);
                        tmpIdx++;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    return false;
                }
            }
        }
        public bool ReadAnalogOutputs()
        {
            lock (this.dataLock)
            {
                try
                {
                    // The analog output block is read back with ReadInputRegisters from 0x800,
                    // four registers, using the same enum-order mapping as the inputs.
                    int[] readItems = this.ReadInputRegisters(this._analogOutputStartAddress, this.AnalogOutputs.Keys.Count);
                    int tmpIdx = 0;
                    foreach (AnalogOutput outputItem in Enum.GetValues(typeof(AnalogOutput)))
                    {
                        // Divisor 410: 4100 reads as 10.0, and 2049 gives 4.9976, which rounds to
                        // 5.0.
                        this.AnalogOutputs[outputItem] = Math.Round(readItems[tmpIdx] / 410.0, 2);
                        tmpIdx++;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes one coil at 0x1040 plus the member's value; for example, SIGNAL_TOWER_GREEN (3)
        /// goes to 0x1043. When not connected, the call does nothing and reports nothing.
        /// DigitalOutputs is not updated here; the next poll reads the coil back.
        /// </summary>
        public void WriteOutput(DigitalOutput digitalOutput, bool value)
        {
            lock (this.dataLock)
            {
                if (this.Connected)
                {
                    this.WriteSingleCoil(_digitalOutputStartAddress + (int)digitalOutput, value);
                }
            }
        }
        /// <summary>
        /// Writes only MFC_SET_POINT; any other member, or any call made while disconnected, is
        /// ignored without notice.
        /// </summary>
        public void WriteAnalog(AnalogOutput analogOutput, double value)
        {
            lock (this.dataLock)
            {
                if (this.Connected)
                {
                    if (analogOutput == AnalogOutput.MFC_SET_POINT)
                    {
                        // Scales by 1000/2.44 and rounds to the nearest integer: 5.0 becomes
                        // 5000/2.44 = 2049.18 and is written as 2049 to register 0x800.
                        this.WriteSingleRegister(this._analogOutputStartAddress + (int)analogOutput, Convert.ToInt32((value * 1000) / 2.44));
                    }
                }
            }
        }
        /// <summary>
        /// Coil order of the input block: each member's value is its offset from 0x40, and
        /// ReadDigitalInputs depends on these values being 0 to 55 with no gaps.
        /// </summary>
        public enum DigitalInput
        {
            SPARE_00,
            CP_BOX_OPEN,
            SPARE_02,
            SPARE_03,
            EMO_SW_1,
            EMO_SW_2,
            EMO_SW_3,
            EMO_SW_4,
            DOOR_LOCK_OPEN_1,
            DOOR_LOCK_OPEN_2,
            DOOR_LOCK_OPEN_3,
            DOOR_LOCK_OPEN_4,
            SERVO_MC_STATUS,
            VACUUM_MC_STATUS,
            SPARE_14,
            SPARE_15,
            CST_DETECTOR_1,
            CST_DETECTOR_2,
            WATER_LEAK_LASER,
            WATER_LEAK_CHILLER,
            SMOKE_DETECTOR_CP_BOX,
            SPARE_21,
            SPARE_22,
            SPARE_23,
            CMB_GATE_OPEN,
            CMB_GATE_CLOSE,
            WAFER_UP_CYLINDER,
            WAFER_DOWN_CYLINDER,
            LASER_SHUTTER_OPEN,
            LASER_SHUTTER_CLOSE,
            SPARE_30,
            SPARE_31,
            MAIN_CDA_PRESSURE,
            MAIN_VAC_PRESSURE,
            SPARE_34,
            MAIN_CDA_FLOW,
            CMB_VACUUM_PRESSURE,
            SPARE_37,
            SPARE_38,
            SPARE_39,
            FAN_1_RUN_CP_BOX_IN,
            FAN_2_RUN_CP_BOX_IN,
            FAN_3_RUN_CP_BOX_IN,
            SPARE_43,
            FAN_4_RUN_CP_BOX_OUT,
            FAN_5_RUN_CP_BOX_OUT,
            FAN_6_RUN_CP_BOX_OUT,
            SPARE_47,
            FAN_1_RUN_CHILLER_OUT,
            FAN_2_RUN_CHILLER_OUT,
            FAN_3_RUN_CHILLER_OUT,
            SPARE_51,
            SPARE_52,
            SPARE_53,
            SPARE_54,
            SPARE_55
        }
        /// <summary>
        /// Coil order of the output block: each member's value is its offset from 0x1040 for
        /// WriteOutput and its index for ReadDigitalOutputs.
        /// </summary>
        public enum DigitalOutput
        {
            SPARE_00,
            SIGNAL_TOWER_RED,
            SIGNAL_TOWER_YELLOW,
            SIGNAL_TOWER_GREEN,
            BUZZER_1,
            BUZZER_2,
            BUZZER_3,
            BUZZER_4,
            FLUORESCENT_LAMP_OFF,
            SERVO_CONTROL_OFF,
            LASER_LED_BOARD_ON,
            SPARE_11,
            VACUUM_PUMP_MC_ON,
            DOOR_OPEN_RELEASE_1,
            DOOR_OPEN_RELEASE_2,
            SPARE_15,
            CMB_GATE_OPEN_VALVE,//16
            CMB_GATE_CLOSE_VALVE,
            N2_CHAMBER_VALVE_ON_SOL,
            N2_MFC_VALVE_ON_SOL,
            CMB_BYPASS_ON_SOL,
            WAFER_UP_SOL,
            WAFER_DOWN_SOL,
            LASER_SHUTTER_OPEN_SOL,
            AIR_BLOW_ON,
            SPARE_26,
            SPARE_27,
            VAC_CHUCK_ON,
            SPARE_28,
            SPARE_29,
            SPARE_30,
            SPARE_31,
            SPARE_32,
            SPARE_33,
            SPARE_34,
            SPARE_35,
            SPARE_36,
            SPARE_37,
            SPARE_38,
            SPARE_39
        }
        /// <summary>
        /// The explicit values 10, 20 and 30 do not affect reading, which maps registers by enum
        /// order; the dictionary key is the member itself.
        /// </summary>
        public enum AnalogInput
        {
            MFC_FLOW_OUT,
            SPARE_01 = 10,
            SPARE_02 = 20,
            SPARE_03 = 30
        }
        /// <summary>
        /// Here the values matter for writing, because WriteAnalog adds the member's value to
        /// 0x800; MFC_SET_POINT (0) therefore addresses 0x800 itself.
        /// </summary>
        public enum AnalogOutput
        {
            MFC_SET_POINT,
            SPARE_01 = 10,
            SPARE_02 = 20,
            SPARE_03 = 30
        }
    }
}
