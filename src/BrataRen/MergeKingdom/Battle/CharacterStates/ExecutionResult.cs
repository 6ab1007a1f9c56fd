/*
 * Two-valued execution result, Stop as 0 (the default) and Continue as 1.
 */
namespace BrataRen.MergeKingdom.Battle.CharacterStates
{
	public enum ExecutionResult
	{
		Stop = 0,
		Continue = 1,
	}
}
