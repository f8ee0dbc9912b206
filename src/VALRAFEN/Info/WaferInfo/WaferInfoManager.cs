using System.Collections.Generic;

namespace VALRAFEN.Info.WaferInfo
{
    public class WaferInfoManager
    {
        /// <summary> 0 ~ 24 : Port1 Slot 1 ~ 25, 25 ~ 49 : Port2 Slot 1 ~ 25, Robot Hand, Pre Aligner 는 Robot 이 옮긴 Wafer </summary>
        public enum WaferNumbers
        {
            /// <summary>
            /// Values 0 to 49 have no member and are used by casting slot indexes. Named locations
            /// start at 50, after both ports' 25 slots.
            /// </summary>
            Chamber = 50,
            RobotHand = 51,
            PreAligner = 52
        }

        private readonly Dictionary<WaferNumbers, WaferInfo> _waferInfos = new Dictionary<WaferNumbers, WaferInfo>();

        public WaferInfo GetWaferInfo(WaferNumbers waferNumber)
        {
            lock (_waferInfos)
            {
                // An unknown key returns a new WaferInfo with Empty status, never null. Values are
                // cloned on the way in and out, so stored state only changes under the lock.
                return _waferInfos.TryGetValue(waferNumber, out WaferInfo info) ? info.Clone() : new WaferInfo();
            }
        }

        public void SetWaferInfo(WaferNumbers waferNumber, WaferInfo waferInfo)
        {
            lock (_waferInfos)
            {
                _waferInfos[waferNumber] = waferInfo.Clone();
            }
        }
    }
}
