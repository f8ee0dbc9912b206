namespace VALRAFEN.Module
{
    /// <summary>
    /// 리셋의 종류를 지정합니다.
    /// </summary>
    public enum DTK_RESET_TYPE
    {
        /// <summary>
        /// '\' 명령과 동일합니다.
        /// </summary>
        DR_Reset = 0,  //'\'

        /// <summary>
        /// '~' 명령과 동일합니다.
        /// </summary>
        DR_FullReset = 1
    };
}
