/*
 * Event sending policy: ToSingle is 0 and the default, and ToAll is 1.
 */
namespace BrataRen.MergeKingdom.Battle.CharacterStates
{
	public enum EventSendPolicy
	{
		ToSingle = 0,
		ToAll = 1,
	}
}
