/*
 * Deploy positions Back 0, Mid 1 and Front 2; kNumPositions is written by hand as 3, so adding a
 * position means raising it too.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum DeployPosition
	{
		Back = 0,
		Mid = 1,
		Front = 2,
		kNumPositions = 3,
	}
}
