/*
 * Communication ids: ReadyForBattleToStart is 0, and kNumCommsIDs evaluates to 1, the count of
 * real ids.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum CommsID
	{
		ReadyForBattleToStart = 0,
		kNumCommsIDs,
	}
}
