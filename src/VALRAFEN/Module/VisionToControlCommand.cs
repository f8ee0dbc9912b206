/*
 * Short-typed codes the vision side sends to control. Each base value is fifty above its
 * ControlToVisionCommand counterpart; for example, VisionReady 100 pairs with VisionReadyAck 150.
 * Two alias sets follow the base names.
 */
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

        /// <summary>
        /// Upper-case aliases for the base codes. INSPECTION_READY_END_ACK is 151 here but 101 in
        /// ControlToVisionCommand, so the enum type decides the number.
        /// </summary>
        INSPECTION_READY_ACK                            = VisionReadyAck,
        INSPECTION_READY_END_ACK                        = InspReadyEnd,
        WAFER_DETECTION_READY_ACK                       = WaferDetectionReadyAck,
        WAFER_DETECTION_READY_END_ACK                   = WaferDetectionReadyEnd,
        WAFER_DETECTION_START_ACK                       = WaferDetectionStartAck,
        WAFER_DETECTION_RESULT                          = WaferDetectionResult,
        RECIPE_SWITCH_ACK                               = RecipeChangeSwitchAck,
        RECIPE_UPDATE                                   = RecipeChangeUpdate,
        ALARM_OCCWRED                                   = Alarm,
        VISION_ALIVE_ACK                                = AliveAck,

        /// <summary>
        /// A second alias set covering only the first six codes.
        /// COMMAND_RESPONSE_WAFER_DETECTION_RESULT is 253, like WaferDetectionResult, and no alias
        /// here covers 750, 751, 950 or 1050.
        /// </summary>
        COMMAND_RESPONSE_READING_POSITION_READY         = VisionReadyAck,
        COMMAND_RESPONSE_READING_POSITION_RECIPE_READY  = InspReadyEnd,
        COMMAND_RESPONSE_WAFER_DECTION_READY            = WaferDetectionReadyAck,
        COMMAND_RESPONSE_WAFER_DETECTION_RECIPE_READY   = WaferDetectionReadyEnd,
        COMMAND_RESPONSE_WAFER_DETECTION_COMPLETE       = WaferDetectionStartAck,
        COMMAND_RESPONSE_WAFER_DETECTION_RESULT         = WaferDetectionResult,
    }

}
