/*
 * Tuning values from game_config: currency grants and caps, timed shop, arena tokens, animation
 * times, the default camera, and the icon of each empty gear slot.
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    public class GameConfig
    {
        public double startCoinAmount;
        public int gemPackDailyValue;
        public int maxNumTimedObjectSlots;
        public float timedShopRefresh;
        public int maxTokens;
        public float tokenRegenTime;
        public double resourceGemCost;

        public float coinCollectToUITweenTime;
        public float floatingTextAnimTime;
        public float levelUpAnimTime;

        public float defaultXCameraPosition;
        public float defaultYCameraPosition;
        public float defaultCameraZoom;

        public Dictionary<GearSlotType, string> gearTypeIcons = new Dictionary<GearSlotType, string>();
    }
}
