/*
 * Callback signature receiving a ProcessInfo together with its integer index.
 */
namespace VALRAFEN
{
    public delegate void ProcessInfoExcuteEvent(VALRAFEN.Info.RecipeInfo.ProcessInfo _processInfo, int processInfoIndex);
}
