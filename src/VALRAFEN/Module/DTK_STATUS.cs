namespace VALRAFEN.Module
{
    /// <summary>
    /// 상태에 대한 정보를 나타냅니다.
    /// </summary>
    public enum DTK_STATUS
    {
        //== General status codes ==
        /// <summary>
        /// Ok
        /// </summary>
        DS_Ok = 0,

        /// <summary>
        /// Execption
        /// </summary>
        DS_Exception = 1,

        /// <summary>
        /// Timeout
        /// </summary>
        DS_TimeOut = 2,

        /// <summary>
        /// 연결됨
        /// </summary>
        DS_Connected = 3,

        /// <summary>
        /// 연결되지 않음.
        /// </summary>
        DS_NotConnected = 4,

        /// <summary>
        /// 실패
        /// </summary>
        DS_Failed = 5,

        /// <summary>
        /// DTK_EXEC_MODE_GETSENDS_ARRAY 모드
        /// DTK_ExecuteCommand을 통해서 명령을 수행할 수 없는 모드
        /// </summary>
        DS_GetSendMode = 6,

        //== Get/Send specific status codes ==
        /// <summary>
        /// 잘못된 장치
        /// </summary>
        DS_InvalidDevice = 11,

        /// <summary>
        /// 잘못된 명령을 DTK_ExecutCommand에 입력한 상태
        /// </summary>
        DS_InvalidCommand = 12,

        /// <summary>
        /// 응답값이 구문 오류가 있을 경우
        /// </summary>
        DS_InvalidResponse = 13,

        /// <summary>
        /// 아직 처리되지 않은 응답문자열이 남았을 경우
        /// </summary>
        DS_DataRemains = 21,

        /// <summary>
        /// Command의 문자열의 길이가 초과하였을 경우
        /// </summary>
        DS_CmdLengthExceeds = 23,

        /// <summary>
        /// Response의 문자열이 초가하였을 경우
        /// </summary>
        DS_ResLengthExceeds = 24,

        /// <summary>
        /// Download값이 진행중이다.
        /// </summary>
        DS_RunningDownload = 41,

        /// <summary>
        /// Read값이 진행중이다.
        /// </summary>
        DS_RunningRead = 42,

        /// <summary>
        /// DATAAccessTimeout
        /// </summary>
        DS_DATimeOut = 102,

        /// <summary>
        /// 데이타 엑세스에 연결되지 않음
        /// </summary>
        DS_DANotConnected = 104,

        /// <summary>
        /// 데이타 엑세스가 실패
        /// </summary>
        DS_DAFailed = 105

    };
}
