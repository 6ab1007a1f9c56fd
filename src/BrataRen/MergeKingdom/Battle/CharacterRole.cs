/*
 * Character roles: None is 0 and the default, and Tank through Damage take 1 to 4.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum CharacterRole
	{
		None = 0,
		Tank,
		Support,
		Control,
		Damage,
	}
}
