/*
 * Named status flags for a motion axis, given explicit values 0 through 31, so each value can
 * index one of 32 status positions.
 */
namespace VALRAFEN.Module
{
    public enum AxisStatus
    {
        TriggerMove = 0,
        HomeInProgress = 1,
        NLimit_HW = 2,
        PLimit_HW = 3,
        FeWarn = 4,
        FeFatal = 5,
        LimitStop = 6,
        AmpFault = 7,
        NLimit_SW = 8,
        PLimit_SW = 9,
        I2TFault = 10,
        TriggerNotFound = 11,
        AmpWarn = 12,
        EncLoss = 13,
        Bit_14 = 14,
        Bit_15 = 15,
        HomeComplete = 16,
        DesVelZero = 17,
        ClosedRoop = 18,
        InPos = 19,
        ServoOn = 20,
        Bit_21 = 21,
        BlockRequest = 22,
        PhaseFound = 23,
        TriggerSpeedSel = 24,
        GantryHomed = 25,
        SpindleMotor2 = 26,
        SpindleMotor1 = 27,
        Bit_28 = 28,
        Bit_29 = 29,
        Bit_30 = 30,
        Bit_31 = 31,
        /// <summary>
        /// Takes the value 32 implicitly from Bit_31; it is a count rather than a status, so loops
        /// should stop before it.
        /// </summary>
        enMax
    }
}
