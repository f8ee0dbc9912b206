namespace VALRAFEN.UserInfo
{
    /// <summary> 유저 정보가 변경되었는지 알림 </summary>
    public delegate void UserInfoChanged();
}
