/*
 * Recipe states, implicitly numbered from ACTIVE 0 to READY_TO_UPGRADE 4.
 */
namespace BrataRen.MergeKingdom.Components
{
	public enum RecipeState
	{
		ACTIVE,
		DEACTIVE,
		COMPLETE,
		COOLDOWN,
		READY_TO_UPGRADE,
	}
}
