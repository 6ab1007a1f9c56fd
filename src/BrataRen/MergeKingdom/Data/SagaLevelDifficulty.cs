/*
 * Saga level difficulty: NORMAL 0 or CHALLENGE 1.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum SagaLevelDifficulty
	{
		NORMAL = 0,
		CHALLENGE = 1,
	}
}
