namespace VALRAFEN.Module
{
    public enum ControlToVisionCommand : short
    {
         VisionReady                = 100,
         InspReadyEndAck            = 101,
         WaferDetectionReady        = 200,
         WaferDetectionReadyEndAck  = 201,
         WaferDetectionStart        = 202,
         WaferDetectionResultAck    = 203,
         RecipeSwitch               = 700,
         RecipeUpdateAck            = 701,
         AlarmAck                   = 900,
         RequestAlive               = 1000,
    }
}
