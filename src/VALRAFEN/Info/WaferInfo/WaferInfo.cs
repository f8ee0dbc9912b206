namespace VALRAFEN.Info.WaferInfo
{
    public class WaferInfo
    {
        public enum WaferStatus
        {
            Empty,
            Exist
        }

        public WaferStatus IsStatus { get; set; } = WaferStatus.Empty;

        public string RecipeName { get; set; } = "";

        public bool IsProcessComplete { get; set; }

        public WaferInfo Clone()
        {
            // A memberwise copy is enough because every field is an enum, a bool or an immutable
            // string.
            return (WaferInfo)MemberwiseClone();
        }
    }
}
