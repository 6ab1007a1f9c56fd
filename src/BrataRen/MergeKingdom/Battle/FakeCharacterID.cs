/*
 * Character ids with explicit values: NotFaked is 0, so an unset field reads as NotFaked, and the
 * named characters run from 1 to 14 without gaps.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum FakeCharacterID
	{
		NotFaked = 0,
		Knight = 1,
		Shinobi = 2,
		Alchemist = 3,
		Berserker = 4,
		Bard = 5,
		Wizard = 6,
		Archer = 7,
		Dragoon = 8,
		Giant = 9,
		Hunter = 10,
		Paladin = 11,
		Vampire = 12,
		Grunt = 13,
		GruntArcher = 14,
	}
}
