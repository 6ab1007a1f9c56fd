/*
 * Reference loop handling: Error 0 (the default), Ignore 1 or Serialize 2.
 */
namespace Newtonsoft.Json
{
	public enum ReferenceLoopHandling
	{
		Error = 0,
		Ignore = 1,
		Serialize = 2,
	}
}
