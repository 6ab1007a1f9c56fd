/*
 * Constructor handling for deserialization: Default 0 or AllowNonPublicDefaultConstructor 1.
 */
namespace Newtonsoft.Json
{
	public enum ConstructorHandling
	{
		Default = 0,
		AllowNonPublicDefaultConstructor,
	}
}
