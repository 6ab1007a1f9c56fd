/*
 * Status polarity: Negative is 0 and the default, and Positive is 1.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum StatusPolarity
	{
		Negative = 0,
		Positive = 1,
	}
}
