namespace VALRAFEN.Module
{
    /// <summary>
    /// Values run 0 to 4, and enMax is 5, the member count.
    /// </summary>
    public enum SimulCommand
    {
        STOP = 0,

        JOGP = (STOP + 1),              //off 후 1m/s로 정방향만 계속 이동
        JOGN = (JOGP + 1),              //off 후 1m/s로 역방향만 계속 이동

        ABS = (JOGN + 1),
        REL,
        enMax
    }
}
