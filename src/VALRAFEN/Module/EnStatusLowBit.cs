namespace VALRAFEN.Module
{
    /// <summary> Motor[n].Status[0] 의 Bit 순서 (Bit31 부터), AxisStatus 와 같은 Index </summary>
    public enum EnStatusLowBit
    {
        /// <summary>
        /// Bits are listed from Bit31 downward, so TriggerMove (0) is Bit31 and Bit_31 (31) is
        /// Bit0.
        /// </summary>
        TriggerMove = 0, HomeInProgress, NLimit_HW, PLimit_HW, FeWarn, FeFatal, LimitStop, AmpFault,
        NLimit_SW, PLimit_SW, I2TFault, TriggerNotFound, AmpWarn, EncLoss, Bit_14, Bit_15,
        HomeComplete, DesVelZero, ClosedRoop, InPos, ServoOn, Bit_21, BlockRequest, PhaseFound,
        TriggerSpeedSel, GantryHomed, SpindleMotor2, SpindleMotor1, Bit_28, Bit_29, Bit_30, Bit_31,
        /// <summary>
        /// Servo and ErrStop come after the 32 bit slots, so MAX_STATUS_LOW counts entries, not
        /// bits.
        /// </summary>
        Servo = 32,
        ErrStop = 33,
        MAX_STATUS_LOW = 34
    }
}
