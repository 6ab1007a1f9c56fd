/*
 * Parameterless delegate that returns nothing, so any method or lambda with no arguments fits it.
 */
namespace BrataRen.MergeKingdom.Battle.CharacterStates
{
	public delegate void TransitionAction();
}
