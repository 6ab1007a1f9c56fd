/*
 * Flags enum where All (3) equals Objects | Arrays but leaves out Auto (4), so a bitwise test of
 * All never includes Auto.
 */
namespace Newtonsoft.Json
{
	[System.FlagsAttribute]
	public enum TypeNameHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		Auto = 4,
		All = 3,
	}
}
