/*
 * Duty control modes: Fixed is value zero and Track is value one.
 */
namespace VALRAFEN.Module
{
    public enum DutyControlModeType
    {
        Fixed,
        Track
    }
}
