/*
 * Short-typed command codes the control side sends to vision, grouped by hundreds per exchange.
 * Upper-case aliases for the same numbers follow the base names.
 */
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

         /// <summary>
         /// These aliases reuse the earlier values, so each number has two names. Enum.ToString may
         /// return either name for such a value, and parsing accepts both.
         /// </summary>
         VISION_READY                   = VisionReady,
         INSPECTION_READY_END_ACK       = InspReadyEndAck,
         WAFER_DETECTION_READY          = WaferDetectionReady,
         WAFER_DETECTION_READY_END_ACK  = WaferDetectionReadyEndAck,
         WAFER_DETECTION_START          = WaferDetectionStart,
         WAFER_DETECTION_RESULT_ACK     = WaferDetectionResultAck,
         RECIPE_SWITCH                  = RecipeSwitch,
         RECIPE_UPDATE_ACK              = RecipeUpdateAck,
         ALARM_OCCWRED_ACK              = AlarmAck,
         CONTROL_ALIVE_REQ              = RequestAlive,
    }
}
