namespace VALRAFEN
{
    /// <summary>
    /// Members are numbered 0 to 3 in the order declared below.
    /// </summary>
    public enum EquipmentStatus
    {
        /// <summary>
        /// 양품 가동
        /// </summary>
        Nomal, 

        /// <summary>
        /// 패낟 알람 
        /// </summary>
        Fault, 

        /// <summary>
        /// 경고 알람
        /// </summary>
        Warning, 

        /// <summary>
        /// PM 상태
        /// </summary>
        PM 
    }
}
