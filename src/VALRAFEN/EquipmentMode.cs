/*
 * Equipment operating modes: Auto is value zero and Teach is value one.
 */
namespace VALRAFEN
{
    public enum EquipmentMode
    {
        Auto,
        Teach,
    }
}
