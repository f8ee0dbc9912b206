/*
 * Temperature point indexes with explicit values zero through four, five points in all.
 */
namespace VALRAFEN.Module
{
    public enum TemperaturePointType
    {
        SHG = 0,
        THG = 1,
        LD1 = 2,
        LD2 = 3,
        LD3 = 4,
    }
}
