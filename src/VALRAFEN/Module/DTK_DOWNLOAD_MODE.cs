namespace VALRAFEN.Module
{
    /// <summary>
    /// 프로그램을 다운로드 방법을 나타낸다.
    /// </summary>
    public enum DTK_DOWNLOAD_MODE
    {
        /// <summary>
        /// 파일에서 펌웨어로 다운로드하지만 자동 실행이나 파일을 지우지는 않는다.
        /// DTK_DOWNLOAD_TYPE에 따라서 Event나 Message를 사용할 수도 있다.
        /// </summary>
        DM_File_Download = 0,//d0h; w0h(21)

        /// <summary>
        /// 파일에서 펌웨어로 다운로드하고 자동으로 실행한다, 파일은 지우지 않는다.
        /// DTK_DOWNLOAD_TYPE에 따라서 Event나 Message를 오용할 수도 있다.
        /// </summary>
        DM_File_DownExec = 1,//d0s; w0s(22)

        /// <summary>
        /// 파일에서 펌웨어로 다운로드하고 다운로드가 정상적으로 종료되면 자동으로 실행하며, 에러가 발생하지 않으면 파일을 지운다.
        /// DTK_DOWNLOAD_TYPE에 따라서 Event나 Message를 오용할 수도 있다.
        /// </summary>
        DM_File_DownExecDel = 2,//d0x; w0x(23)

        /// <summary>
        /// 파일에서 프로그램을 Tokenize하여 Direct Buffer에 저장하지만 Download는 진행하지 않는다.
        /// '&^'를 통해서 프로그램을 관리하는 프로그램등에서 사용할 수 있다.
        /// </summary>
        DM_File_DirectBuffer = 6,//d0^; w0^(29)

        /// <summary>
        /// 로컬 PC의 파일을 다운로드하지만, 자동으로 서버의 이름을 바꾸고 자동 실행을 시킨다.
        /// </summary>
        DM_File_DownAuto = 11,//d0; w0(34)
    }
}
