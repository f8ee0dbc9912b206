namespace VALRAFEN.Module
{
    /// <summary>
    /// Values are set explicitly, so reordering members keeps their numbers. No member takes 6 to
    /// 9.
    /// </summary>
    public enum DTK_MODE_TYPE
    {
        /// <summary>
        /// ASCII TYPE
        /// </summary>
        DM_GPASCII = 0,

        /// <summary>
        /// DTK_ExecuteCommand만을 사용할 수 있으며 Response는 정수값으로 주어진다.
        /// </summary>
        DM_GETSENDS_0 = 1,

        /// <summary>
        /// Response는 8진수 정수값만으로 이루어진다.
        /// </summary>
        DM_GETSENDS_1 = 2,

        /// <summary>
        /// Response는 10진수 정수값만으로 이루어진다.
        /// </summary>
        DM_GETSENDS_2 = 3,

        /// <summary>
        /// Response는 16진수 정수값만으로 이루어진다.
        /// </summary>
        DM_GETSENDS_3 = 4,

        /// <summary>
        /// Response는 더블워드 배열로 이루어진다.
        /// </summary>
        DM_GETSENDS_4 = 5,

        /// <summary>
        /// Secure Shell
        /// </summary>

        DM_SECURE_SHELL = 10

    };
}
