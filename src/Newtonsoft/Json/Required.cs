/*
 * Required levels: Default 0, AllowNull 1 and Always 2.
 */
namespace Newtonsoft.Json
{
	public enum Required
	{
		Default = 0,
		AllowNull = 1,
		Always = 2,
	}
}
