/*
 * Flags enum: Ignore is implicitly 1 and Populate is 2, so IgnoreAndPopulate (3) equals Ignore |
 * Populate and can be tested bitwise.
 */
namespace Newtonsoft.Json
{
	[System.FlagsAttribute]
	public enum DefaultValueHandling
	{
		Include = 0,
		Ignore,
		Populate = 2,
		IgnoreAndPopulate = 3,
	}
}
