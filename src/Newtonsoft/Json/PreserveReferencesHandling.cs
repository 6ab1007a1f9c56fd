/*
 * Flags enum where All (3) is Objects (1) | Arrays (2), so checks can use bitwise AND.
 */
namespace Newtonsoft.Json
{
	[System.FlagsAttribute]
	public enum PreserveReferencesHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		All = 3,
	}
}
