namespace VALRAFEN.Module
{
    /// <summary> 스캔 모드 </summary>
    public enum ScanMode
    {
        /// <summary>
        /// JUMP is 0 and MARK is 1, by declaration order.
        /// </summary>
        JUMP, MARK
    }
}
