namespace VALRAFEN.UserInfo
{
    /// <summary> User Level </summary>
    public enum UserLevel
    {
        /// <summary>
        /// Operator is 0, Engineer 1 and Master 2, by declaration order.
        /// </summary>
        Operator,
        Engineer,
        Master
    }
}
