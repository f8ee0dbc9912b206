/*
 * Callback signature receiving the User passed as the changed user.
 */
namespace VALRAFEN
{
    public delegate void UserChangedEvnet(VALRAFEN.UserInfo.User changedUser);
}
