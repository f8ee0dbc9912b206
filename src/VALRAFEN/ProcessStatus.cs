namespace VALRAFEN
{
    /// <summary>
    /// Members are numbered 0 to 3: Idle, Execute, Pause, PauseWait.
    /// </summary>
    public enum ProcessStatus
    {
        /// <summary>
        /// 대기 상태
        /// </summary>
        Idle, 

        /// <summary>
        /// 실행 상태
        /// </summary>
        Execute, 

        /// <summary>
        /// 일시정지 상태
        /// </summary>
        Pause, 

        /// <summary>
        /// 일시정지 대기 중인 상태
        /// </summary>
        PauseWait 
    }
}
