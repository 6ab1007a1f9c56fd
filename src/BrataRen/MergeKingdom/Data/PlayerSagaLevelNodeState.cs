/*
 * Saga level node states; LOCKED is 0 and so the default.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum PlayerSagaLevelNodeState
	{
		LOCKED = 0,
		UNLOCKED = 1,
		COMPLETED = 2,
		NOT_RAIDABLE = 3,
	}
}
