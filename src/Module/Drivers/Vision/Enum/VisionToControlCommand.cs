namespace VALRAFEN.Module
{
    public enum VisionToControlCommand : short
    {
        VisionReadyAck              = 150,
        InspReadyEnd                = 151,
        WaferDetectionReadyAck      = 250,
        WaferDetectionReadyEnd      = 251,
        WaferDetectionStartAck      = 252,
        WaferDetectionResult        = 253,
        RecipeChangeSwitchAck       = 750,
        RecipeChangeUpdate          = 751,
        Alarm                       = 950,
        AliveAck                    = 1050,
    }

}
