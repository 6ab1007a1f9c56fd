/*
 * Stores one event reward tier as four public fields. The constructor sets them all at once, and
 * they can still be changed afterwards.
 */
namespace BrataRen.MergeKingdom.Events
{
    public class GGEventRewardTier
    {
        public int level;
        public int scoreThreshold;
        public string rewardId;
        public int pointsInTier;

        public GGEventRewardTier(int level, int scoreThreshold, string rewardId, int pointsInTier)
        {
            this.level          = level;
            this.scoreThreshold = scoreThreshold;
            this.rewardId       = rewardId;
            this.pointsInTier   = pointsInTier;
        }
    }
}
