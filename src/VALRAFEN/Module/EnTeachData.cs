/*
 * Teaching-position indexes in which the general, X, Y and T groups each restart at zero, so names
 * in different groups share values.
 */
namespace VALRAFEN.Module
{
    /// <summary> 티칭포지션의 각 축 스테이지 포지션 인덱스 </summary>        
    public enum EnTeachData
    {
        Load = 0,
        General = 1,
        BeamProfilePosition = 2,
        PowermeterPosition = 3,
        Align = 4,

        /// <summary>
        /// LoadPosX equals Load and LoadPosY. enMaxX is 6, the entry count for each axis group.
        /// </summary>
        LoadPosX = 0,
        CenterPosX = 1,
        BeamProfileX = 2,
        PowerMeterX = 3,
        AlignX = 4,
        TestX = 5,
        enMaxX = 6,

        LoadPosY = 0,
        CenterPosY = 1,
        BeamProfileY = 2,
        PowerMeterY = 3,
        AlignY = 4,
        TestY = 5,
        enMaxY = 6,

        LoadPosT = 0,
        CenterPosT = 1,
        BeamProfileT = 2,
        PowerMeterT = 3,
        AlignT = 4,
        TestT = 5,
        enMaxT = 6,
    }
}
