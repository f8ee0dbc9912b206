/*
 * Source selection: INT is value zero and EXT is value one.
 */
namespace VALRAFEN.Module
{
    public enum SourcesType
    {
        INT,
        EXT
    }
}
