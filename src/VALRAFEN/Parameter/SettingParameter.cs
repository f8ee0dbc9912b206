namespace VALRAFEN.Parameter
{
    /// <summary>
    /// Process settings kept as XML. The defaults below apply until a file exists. Clone is
    /// shallow, which copies every member because all of them are value types.
    /// </summary>
    public class SettingParameter
    {
        #region Vision

        /// <summary> Vision 응답 대기 시간 (s) </summary>
        public double VisionTimeOut { get; set; } = 10;

        /// <summary> Vision Heart Beat 시간 (s) </summary>
        public double VisionHeartBeatTimeOut { get; set; } = 5;

        #endregion

        #region Beam

        /// <summary> Beam 폭 (mm) </summary>
        public double BeamWidth { get; set; } = 1;

        /// <summary> Beam 높이 (mm) </summary>
        public double BeamHeight { get; set; } = 1;

        #endregion

        #region Energy Measurement

        /// <summary>
        /// Seconds the laser must already be on, measured by the step timer, before readings are
        /// reset and collection starts.
        /// </summary>
        public double EnergyMeterHeatingTime { get; set; } = 1;

        /// <summary> Energy 측정 주기 (s) </summary>
        public double EnergyMeasurementCycle { get; set; } = 3600;

        /// <summary> Energy 측정 주기 (Wafer 수) </summary>
        public int EnergyMeasurementWaferCountCycle { get; set; } = 25;

        /// <summary>
        /// Seconds of energy collection for each process energy measurement.
        /// </summary>
        public double EnergyMeasurementTime { get; set; } = 1;

        /// <summary> Energy 측정 허용 범위 (%) </summary>
        public double EnergyMeasurementErrorOccuredRange { get; set; } = 5;

        /// <summary>
        /// Sequence alarms only once its retry counter exceeds this value. With 3, four angle
        /// corrections are tried, and the fifth out-of-range reading alarms.
        /// </summary>
        public int EnergyMeasurementRetryCount { get; set; } = 3;

        /// <summary>
        /// Largest attenuator correction in degrees. Smaller errors get a proportional correction
        /// instead.
        /// </summary>
        public float EnergyMeasurmentStepAngle { get; set; } = 1;

        #endregion

        #region Energy Drop Check

        /// <summary> Energy Drop Check 주기 (h) </summary>
        public double EnergyDropCheckCycle { get; set; } = 24;

        /// <summary>
        /// Fixed attenuator angle for the energy drop check. It is used as set, without the
        /// calibration table.
        /// </summary>
        public float EnergyDropCheckTargetAngle { get; set; } = 45;

        /// <summary>
        /// Target per-area energy for the drop check. The pass band is exclusive: with 10 and 10 %,
        /// only readings strictly between 9 and 11 pass.
        /// </summary>
        public double EnergyDropCheckTargetEnergy { get; set; } = 10;

        /// <summary> Energy Drop Check 허용 범위 (%) </summary>
        public double EnergyDropCheckErrorOccuredRange { get; set; } = 10;

        /// <summary>
        /// Seconds of energy collection during the drop check.
        /// </summary>
        public double EnergyDropCheckMeasurementTime { get; set; } = 1;

        #endregion

        #region Attenuator Cal

        /// <summary> Attenuator Cal 주기 (h) </summary>
        public double AttenuatorCalCycle { get; set; } = 168;

        /// <summary>
        /// First calibration angle. It is float like Sequence's current calibration angle, while
        /// the end angle and step are double.
        /// </summary>
        public float AttenuatorCalStartAngle { get; set; } = 0;

        /// <summary>
        /// The last calibration sample is always taken exactly at this angle.
        /// </summary>
        public double AttenuatorCalEndAngle { get; set; } = 90;

        /// <summary>
        /// Calibration samples Start, Start+Step, and so on. With the defaults this gives 0, 5, …,
        /// 90, which is 19 samples.
        /// </summary>
        public double AttenuatorCalAngleStep { get; set; } = 5;

        /// <summary>
        /// Seconds counted from the power-meter reset at each angle before the laser is switched
        /// on.
        /// </summary>
        public double AttenuatorCalCoolingTime { get; set; } = 1;

        public double AttenuatorCalMeasurementTime { get; set; } = 1;

        #endregion

        public SettingParameter Clone()
        {
            return (SettingParameter)MemberwiseClone();
        }
    }
}
