namespace VALRAFEN.Info.FoupInfo
{
    /// <summary> 풉의 상태 </summary>
    public enum FoupStatus
    {
        /// <summary> Empty </summary>
        Empty,

        /// <summary> Ready </summary>
        Ready,

        /// <summary> Process </summary>
        Process,

        /// <summary> Complete </summary>
        Complete
    }
}
