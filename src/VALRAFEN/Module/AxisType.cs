/*
 * Axis drive kinds, each the previous plus one: zero, one and two.
 */
namespace VALRAFEN.Module
{
    public enum AxisType
    {
        SERVO = 0,
        STEPPING = (SERVO + 1),
        LINEAR = (STEPPING + 1),
    }
}
