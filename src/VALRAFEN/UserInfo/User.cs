namespace VALRAFEN.UserInfo
{
    public class User
    {
        public string Name { get; set; } = "";

        public string Password { get; set; } = "";

        public UserLevel Level { get; set; } = UserLevel.Operator;

        public User Clone()
        {
            // A shallow copy suffices because the members are strings and an enum.
            return (User)MemberwiseClone();
        }
    }
}
