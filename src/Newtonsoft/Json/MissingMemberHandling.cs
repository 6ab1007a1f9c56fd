/*
 * Missing member handling: Ignore 0 (the default) or Error 1.
 */
namespace Newtonsoft.Json
{
	public enum MissingMemberHandling
	{
		Ignore = 0,
		Error = 1,
	}
}
