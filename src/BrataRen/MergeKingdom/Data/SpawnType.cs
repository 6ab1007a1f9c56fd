/*
 * Spawn kinds; NONE is 0 and the default, and the others take 1 to 3.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum SpawnType
	{
		NONE = 0,
		FLOATING = 1,
		ONGROUND = 2,
		PHOENIX = 3,
	}
}
