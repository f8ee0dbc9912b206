/*
 * Axis indexes are Y zero, X one and T two; enMax and MAX_AXIS both equal three.
 */
namespace VALRAFEN.Module
{
    public enum PmacAxis
    {
        Y_Axis = 0,
        X_Axis = 1,
        T_Axis = 2,
        enMax,
        MAX_AXIS = enMax
    }
}
