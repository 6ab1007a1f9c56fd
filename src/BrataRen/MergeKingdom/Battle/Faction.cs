/*
 * Six factions with explicit values from 0 to 5.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum Faction
	{
		Fire = 0,
		Earth = 1,
		Air = 2,
		Water = 3,
		Light = 4,
		Dark = 5,
	}
}
