/*
 * Motion directions: Plus is value zero, Minus is one and Stop is two.
 */
namespace VALRAFEN.Module
{
    public enum MotionDirection
    {
        Plus = 0,
        Minus,
        Stop
    }
}
