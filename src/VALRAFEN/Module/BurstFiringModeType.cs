/*
 * Burst firing modes: Continuous is value zero and SingleShot is value one.
 */
namespace VALRAFEN.Module
{
    public enum BurstFiringModeType
    {
        Continuous,
        SingleShot
    };
}
