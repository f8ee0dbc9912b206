namespace VALRAFEN.Alarm
{
    /// <summary> 알람 해제시 수신할 이벤트 델리게이트 </summary>
    public delegate void AlarmClearedEvent();
}
