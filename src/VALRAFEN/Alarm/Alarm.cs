using System;

namespace VALRAFEN.Alarm
{
    public class Alarm
    {
        public AlarmCode Code { get; set; }

        public string Description { get; set; } = "None";

        public AlarmLevel Level { get; set; } = AlarmLevel.Heavy;

        public bool Use { get; set; } = true;

        public DateTime OccurredTime { get; set; } = DateTime.Now;

        /// <summary>
        /// Shallow copy. Every field is a value type or a string, so the copy is independent of the
        /// original.
        /// </summary>
        public Alarm Clone()
        {
            return (Alarm)MemberwiseClone();
        }
    }
}
