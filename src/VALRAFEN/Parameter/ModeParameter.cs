namespace VALRAFEN.Parameter
{
    public class ModeParameter
    {
        /// <summary> Vision Align 사용 여부 </summary>
        public bool AlignUse { get; set; }

        /// <summary> 공정 중 Energy 측정 사용 여부 </summary>
        public bool EnergyMeasurementUse { get; set; }

        /// <summary>
        /// Shallow copy. It copies everything here because both members are bool values.
        /// </summary>
        public ModeParameter Clone()
        {
            return (ModeParameter)MemberwiseClone();
        }
    }
}
