/*
 * Null value handling: Include 0 (the default) or Ignore 1.
 */
namespace Newtonsoft.Json
{
	public enum NullValueHandling
	{
		Include = 0,
		Ignore = 1,
	}
}
