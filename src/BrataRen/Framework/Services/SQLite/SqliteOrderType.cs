/*
 * Sort direction: Ascending is set to 0 and so is the default, and Descending follows as 1.
 */
namespace BrataRen.Framework.Services.SQLite
{
	public enum SqliteOrderType
	{
		Ascending = 0,
		Descending,
	}
}
