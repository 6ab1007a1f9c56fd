/*
 * Footprint effect kinds; TIME_MULTIPLIER is the only member and has the value 0.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum FootprintEffectType
	{
		TIME_MULTIPLIER = 0,
	}
}
