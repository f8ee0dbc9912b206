namespace VALRAFEN.Module
{
    /// <summary>
    /// Values are sparse, so casting an unlisted code gives an unnamed value; DE_NO_ERROR is zero.
    /// </summary>
    public enum DTK_ERROR_TYPE : uint
    {
        DE_NO_ERROR = 0,
        DE_ALREADY_CONNECTED = 3,
        DE_NOT_CONNECTED = 4,
        DE_NO_EMULATOR = 5,
        DE_INVALID_DEVICE = 11,
        DE_INVALID_COMMAND = 12,
        DE_INVALID_RESPONSE = 13,
        DE_DATA_REMAINS = 21,
        DE_INVALID_CMD_LENGTH = 23,
        DE_INVALID_RES_LENGTH = 24,
        DE_RUNNING_DOWNLOAD = 41,
    }
}
