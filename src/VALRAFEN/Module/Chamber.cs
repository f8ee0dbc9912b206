/*
 * Gives the process chamber one interface over devices held by the shared Equipment object. Crevis
 * digital and analog I/O drive the gate, lift pins, chuck vacuum, N2, bypass, air-blow valves and
 * the MFC. GR200 supplies pressure and flow readings, and PowerPmac moves the X, Y and T stage
 * axes. Every property fetches its value from those objects on each access, and Chamber keeps no
 * state of its own. Action methods write outputs or request moves, and the input-backed properties
 * such as IsGateOpen and IsLiftPinUp show whether the hardware followed.
 */
using VALRAFEN.Info.WaferInfo;

namespace VALRAFEN.Module
{
    public class Chamber
    {
        #region Field

        /// <summary>
        /// Source of every device this class touches. It is set once in the constructor and never
        /// replaced.
        /// </summary>
        private Equipment _equipment;

        #endregion Field

        #region Property

        /// <summary>
        /// IsGateOpen and IsGateClose come from sensor inputs. IsGateOpenValve and IsGateCloseValve
        /// instead read back the outputs set by GateOpen and GateClose. Comparing the two pairs
        /// shows whether the gate has followed the command.
        /// </summary>
        public bool IsGateOpen
        { get { return _equipment.crevis.DigitalInputs[Crevis.DigitalInput.CMB_GATE_OPEN]; } }

        public bool IsGateClose
        { get { return _equipment.crevis.DigitalInputs[Crevis.DigitalInput.CMB_GATE_CLOSE]; } }

        public bool IsGateOpenValve
        { get { return _equipment.crevis.DigitalOutputs[Crevis.DigitalOutput.CMB_GATE_OPEN_VALVE]; } }

        public bool IsGateCloseValve
        { get { return _equipment.crevis.DigitalOutputs[Crevis.DigitalOutput.CMB_GATE_CLOSE_VALVE]; } }

        /// <summary>
        /// Lift pin state comes from the cylinder sensor inputs, not from the WAFER_UP_SOL and
        /// WAFER_DOWN_SOL outputs that LiftPinUp and LiftPinDown drive.
        /// </summary>
        public bool IsLiftPinUp
        { get { return _equipment.crevis.DigitalInputs[Crevis.DigitalInput.WAFER_UP_CYLINDER]; } }

        public bool IsLiftPinDown
        { get { return _equipment.crevis.DigitalInputs[Crevis.DigitalInput.WAFER_DOWN_CYLINDER]; } }

        /// <summary>
        /// Reports the VAC_CHUCK_ON output, meaning what was commanded. IsChuckVacuumSensorOn reads
        /// the CMB_VACUUM_PRESSURE input instead.
        /// </summary>
        public bool IsChuckVacuumOn
        { get { return _equipment.crevis.DigitalOutputs[Crevis.DigitalOutput.VAC_CHUCK_ON]; } }

        public bool IsChuckVacuumSensorOn
        { get { return _equipment.crevis.DigitalInputs[Crevis.DigitalInput.CMB_VACUUM_PRESSURE]; } }

        public bool IsN2ChamberValveOn
        { get { return _equipment.crevis.DigitalOutputs[Crevis.DigitalOutput.N2_CHAMBER_VALVE_ON_SOL]; } }

        /// <summary>
        /// True only when the Y, X and T axes all report InPos. Because &amp;= evaluates its right
        /// side every time, every axis is queried even after one reports false.
        /// </summary>
        public bool IsInposition
        {
            get
            {
                bool fReturn = true;
                fReturn &= _equipment.powerPmac.GetAxisStatus(PmacAxis.Y_Axis, AxisStatus.InPos);
                fReturn &= _equipment.powerPmac.GetAxisStatus(PmacAxis.X_Axis, AxisStatus.InPos);
                fReturn &= _equipment.powerPmac.GetAxisStatus(PmacAxis.T_Axis, AxisStatus.InPos);
                return fReturn;
            }
        }

        public bool IsN2MFCValveOn
        { get { return _equipment.crevis.DigitalOutputs[Crevis.DigitalOutput.N2_MFC_VALVE_ON_SOL]; } }

        public bool IsByPassValveOn
        { get { return _equipment.crevis.DigitalOutputs[Crevis.DigitalOutput.CMB_BYPASS_ON_SOL]; } }

        public bool IsAirBlowOn
        { get { return _equipment.crevis.DigitalOutputs[Crevis.DigitalOutput.AIR_BLOW_ON]; } }

        /// <summary>
        /// Measured flow from the MFC_FLOW_OUT analog input. MFCSetPoint reads back the output
        /// written by SetMFCFlow, so comparing the two shows how far the measured flow is from the
        /// request.
        /// </summary>
        public double MFCFlow
        { get { return _equipment.crevis.AnalogInputs[Crevis.AnalogInput.MFC_FLOW_OUT]; } }

        public double MFCSetPoint
        { get { return _equipment.crevis.AnalogOutputs[Crevis.AnalogOutput.MFC_SET_POINT]; } }

        /// <summary>
        /// The pressure and flow values come straight from the gr200 object; Chamber does no
        /// conversion or scaling.
        /// </summary>
        public float MainCDAPressure
        { get { return _equipment.gr200.MainCDAPressure; } }

        public float MainVacuumPressure
        { get { return _equipment.gr200.MainVacuumPressure; } }

        public float N2PTPressure
        { get { return _equipment.gr200.N2PTPressure; } }

        public float MainCDAFlow
        { get { return _equipment.gr200.MainCDAFlow; } }

        public float ChamberVacuumPressure
        { get { return _equipment.gr200.ChamberVacuumPressure; } }

        /// <summary>
        /// Each position check is delegated to PowerPmac, which decides what counts as being at
        /// that taught position.
        /// </summary>
        public bool IsLoadPosition { get { return _equipment.powerPmac.IsLoadPosition(); } }

        public bool IsCenterPosition { get { return _equipment.powerPmac.IsCenterPosition(); } }

        public bool IsPowerMeterPosition { get { return _equipment.powerPmac.IsPowerMeterPosition(); } }

        public bool IsAlignPosition { get { return _equipment.powerPmac.IsAlignPosition(); } }

        public bool IsBeamProfilePosition { get { return _equipment.powerPmac.IsBeamProfilePosition(); } }

        /// <summary>
        /// Looked up on each access from the wafer info manager's Chamber slot, so it reflects the
        /// latest assignment.
        /// </summary>
        public WaferInfo WaferInfo { get { return _equipment.waferInfoManager.GetWaferInfo(WaferInfoManager.WaferNumbers.Chamber); } }

        #endregion Property

        #region Constructor

        /// <summary>
        /// Stores the equipment reference only. No I/O happens until a property or method is used.
        /// </summary>
        public Chamber(Equipment equipment)
        {
            _equipment = equipment;
        }

        #endregion Constructor

        /// <summary>
        /// Turns the close valve off before turning the open valve on, so the two gate valve
        /// outputs are never both on during or after the call.
        /// </summary>
        public void GateOpen()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.CMB_GATE_CLOSE_VALVE, false);
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.CMB_GATE_OPEN_VALVE, true);
        }

        /// <summary>
        /// Mirror of GateOpen: the open valve goes off first, then the close valve comes on.
        /// </summary>
        public void GateClose()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.CMB_GATE_OPEN_VALVE, false);
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.CMB_GATE_CLOSE_VALVE, true);
        }

        /// <summary>
        /// Same release-then-energize order for the lift pins: WAFER_DOWN_SOL off, then
        /// WAFER_UP_SOL on.
        /// </summary>
        public void LiftPinUp()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.WAFER_DOWN_SOL, false);
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.WAFER_UP_SOL, true);
        }

        /// <summary>
        /// WAFER_UP_SOL goes off first, then WAFER_DOWN_SOL comes on, so both pin solenoids are
        /// never on together.
        /// </summary>
        public void LiftPinDown()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.WAFER_UP_SOL, false);
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.WAFER_DOWN_SOL, true);
        }

        public void ChuckVacuumOn()
        {
            // Only sets the output. IsChuckVacuumSensorOn is the input to check before relying on
            // vacuum being present.
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.VAC_CHUCK_ON, true);
        }

        public void ChuckVacuumOff()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.VAC_CHUCK_ON, false);
        }

        public void SetMFCFlow(double flow)
        {
            // Writes the value unchanged to the MFC_SET_POINT analog output, which MFCSetPoint
            // reads back.
            _equipment.crevis.WriteAnalog(Crevis.AnalogOutput.MFC_SET_POINT, flow);
        }

        public void N2ChamberValveOn()
        {
            // Unlike the gate and lift pins, these valves are single outputs, so there is no
            // opposite output to clear first.
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.N2_CHAMBER_VALVE_ON_SOL, true);
        }

        public void N2ChamberValveOff()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.N2_CHAMBER_VALVE_ON_SOL, false);
        }

        public void N2MFCValveOn()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.N2_MFC_VALVE_ON_SOL, true);
        }

        public void N2MFCValveOff()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.N2_MFC_VALVE_ON_SOL, false);
        }

        public void ByPassValveOn()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.CMB_BYPASS_ON_SOL, true);
        }

        public void ByPassValveOff()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.CMB_BYPASS_ON_SOL, false);
        }

        public void AirBlowOn()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.AIR_BLOW_ON, true);
        }

        public void AirBlowOff()
        {
            _equipment.crevis.WriteOutput(Crevis.DigitalOutput.AIR_BLOW_ON, false);
        }

        /// <summary>
        /// Reads target, speed and acceleration from the Load entry of each axis's teach list, then
        /// issues absolute moves on X, Y and T in that order. The result is true only if all three
        /// MoveAbs calls return true. A failed X move does not stop the Y and T moves from being
        /// issued.
        /// </summary>
        public bool MoveLoadPosition()
        {
            // Both lists are indexed by the enums cast to int. PmacAxis and EnTeachData values
            // must therefore line up with how m_AxisAllList and TeachList are filled.
            double xPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Load].Position;
            double yPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.Load].Position;
            double tPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.Load].Position;

            double xSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Load].Speed;
            double ySpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.Load].Speed;
            double tSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.Load].Speed;

            double xAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Load].Accel;
            double yAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.Load].Accel;
            double tAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.Load].Accel;

            bool rtn = _equipment.powerPmac.MoveAbs(PmacAxis.X_Axis, xPosition, xSpeed, xAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.Y_Axis, yPosition, ySpeed, yAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.T_Axis, tPosition, tSpeed, tAccel);

            return rtn;
        }

        /// <summary>
        /// Same sequence as MoveLoadPosition, with the General teach entry as the center target.
        /// </summary>
        public bool MoveCenterPosition()
        {
            double xPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.General].Position;
            double yPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.General].Position;
            double tPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.General].Position;

            double xSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.General].Speed;
            double ySpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.General].Speed;
            double tSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.General].Speed;

            double xAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.General].Accel;
            double yAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.General].Accel;
            double tAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.General].Accel;

            bool rtn = _equipment.powerPmac.MoveAbs(PmacAxis.X_Axis, xPosition, xSpeed, xAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.Y_Axis, yPosition, ySpeed, yAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.T_Axis, tPosition, tSpeed, tAccel);

            return rtn;
        }

        /// <summary>
        /// Same three-axis sequence, using the PowermeterPosition teach entries.
        /// </summary>
        public bool MovePowerMeterPosition()
        {
            double xPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Position;
            double yPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Position;
            double tPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Position;

            double xSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Speed;
            double ySpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Speed;
            double tSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Speed;

            double xAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Accel;
            double yAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Accel;
            double tAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.PowermeterPosition].Accel;

            bool rtn = _equipment.powerPmac.MoveAbs(PmacAxis.X_Axis, xPosition, xSpeed, xAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.Y_Axis, yPosition, ySpeed, yAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.T_Axis, tPosition, tSpeed, tAccel);

            return rtn;
        }

        /// <summary>
        /// Same three-axis sequence, using the Align teach entries.
        /// </summary>
        public bool MoveAlignPosition()
        {
            double xPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Align].Position;
            double yPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.Align].Position;
            double tPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.Align].Position;

            double xSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Align].Speed;
            double ySpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.Align].Speed;
            double tSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.Align].Speed;

            double xAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.Align].Accel;
            double yAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.Align].Accel;
            double tAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.Align].Accel;

            bool rtn = _equipment.powerPmac.MoveAbs(PmacAxis.X_Axis, xPosition, xSpeed, xAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.Y_Axis, yPosition, ySpeed, yAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.T_Axis, tPosition, tSpeed, tAccel);

            return rtn;
        }

        /// <summary>
        /// Same three-axis sequence, using the BeamProfilePosition teach entries.
        /// </summary>
        public bool MoveBeamProfilePosition()
        {
            double xPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Position;
            double yPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Position;
            double tPosition = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Position;

            double xSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Speed;
            double ySpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Speed;
            double tSpeed = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Speed;

            double xAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.X_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Accel;
            double yAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.Y_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Accel;
            double tAccel = _equipment.powerPmac.m_AxisAllList[(int)PmacAxis.T_Axis].TeachList[(int)EnTeachData.BeamProfilePosition].Accel;

            bool rtn = _equipment.powerPmac.MoveAbs(PmacAxis.X_Axis, xPosition, xSpeed, xAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.Y_Axis, yPosition, ySpeed, yAccel);
            rtn &= _equipment.powerPmac.MoveAbs(PmacAxis.T_Axis, tPosition, tSpeed, tAccel);

            return rtn;
        }

        /// <summary>
        /// Sends a stop to X, Y and T in that order. Each stop is sent even if an earlier one
        /// returns false, and the result is true only if all three succeed.
        /// </summary>
        public bool AllStop()
        {
            bool rtn = _equipment.powerPmac.MoveStop(PmacAxis.X_Axis);
            rtn &= _equipment.powerPmac.MoveStop(PmacAxis.Y_Axis);
            rtn &= _equipment.powerPmac.MoveStop(PmacAxis.T_Axis);

            return rtn;
        }
    }
}
