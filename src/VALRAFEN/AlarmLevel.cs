/*
 * Alarm severities: Light is value zero and Heavy is value one.
 */
namespace VALRAFEN
{
    public enum AlarmLevel
    {
        Light,
        Heavy
    }
}
