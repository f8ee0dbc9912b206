/*
 * Burst trigger sources: Command is value zero and Gate is value one.
 */
namespace VALRAFEN.Module
{
    public enum BurstTriggerSourceType
    {
        Command,
        Gate,
    };
}
