/*
 * String constants for the small, medium and large gacha tiers; as public consts, their values are
 * compiled into callers.
 */
namespace BrataRen.MergeKingdom.Events
{
	public static class GGEventConsts
	{
		public const string EVENT_GACHA_TIER_SMALL = "small";
		public const string EVENT_GACHA_TIER_MEDIUM = "medium";
		public const string EVENT_GACHA_TIER_LARGE = "large";
	}
}
