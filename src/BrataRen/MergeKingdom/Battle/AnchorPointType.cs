/*
 * Anchor point kinds for battle, numbered 0 to 4 in declaration order.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum AnchorPointType
	{
		OnActivation = 0,
		OnExecution,
		OnTarget,
		OnExit,
		FloatingText,
		/// <summary>
		/// kNumAnchorPointTypes evaluates to 5, the count of members above it, so it stays correct
		/// only while it remains last.
		/// </summary>
		kNumAnchorPointTypes,
	}
}
