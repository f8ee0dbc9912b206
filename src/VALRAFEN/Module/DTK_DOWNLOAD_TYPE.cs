namespace VALRAFEN.Module
{
    /// <summary>
    /// 다운로드시 Progress, Information의 종류를 나타낸다.
    /// </summary>
    public enum DTK_DOWNLOAD_TYPE
    {
        /// <summary>
        /// 다운로드 Progress값만 나타낸다.
        /// </summary>
        DT_Progress = 0,

        /// <summary>
        /// 다운로드 Progress 값과 다운로드시 발생하는 Informaiton을 나타낸다.
        /// </summary>
        DT_StringA = 1,//dts

        /// <summary>
        /// DT_StringA를 유니코드(UTF-16)으로 나타낸다.
        /// </summary>
        DT_StringW = 2//dtw
    }
}
