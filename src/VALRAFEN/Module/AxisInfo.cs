using System.Collections.Generic;

namespace VALRAFEN.Module
{
    /// <summary> MotorData.xml 의 축 정보 </summary>
    public class AxisInfo
    {
        public int AxisNo { get; set; }
        public PmacAxis EnumAxisNo { get; set; }
        public string Name { get; set; }
        public double Scale { get; set; }
        public int Timeout { get; set; }
        public int HommingTimeout { get; set; }
        public double HommingSpeed { get; set; }
        public double SWPlusLimit { get; set; }
        public double SWMinusLimit { get; set; }
        /// <summary>
        /// Starts as an empty list. Chamber indexes it by (int)EnTeachData, so the entries must be
        /// stored in that enum's order.
        /// </summary>
        public List<Teach_Data> TeachList { get; set; } = new List<Teach_Data>();
    }
}
