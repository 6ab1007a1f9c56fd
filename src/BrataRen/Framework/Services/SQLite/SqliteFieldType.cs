/*
 * Names the kinds a field can have; Undefined is 0, so an unset field of this enum type reads as
 * Undefined.
 */
namespace BrataRen.Framework.Services.SQLite
{
	public enum SqliteFieldType
	{
		Undefined,
		Int,
		Float,
		String,
	}
}
