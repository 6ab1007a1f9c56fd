/*
 * Object creation handling: Auto 0 (the default), Reuse 1 or Replace 2.
 */
namespace Newtonsoft.Json
{
	public enum ObjectCreationHandling
	{
		Auto = 0,
		Reuse = 1,
		Replace = 2,
	}
}
