/*
 * Writer states, implicitly numbered from Error 0 to Start 6; Error is the default value.
 */
namespace Newtonsoft.Json
{
	public enum WriteState
	{
		Error,
		Closed,
		Object,
		Array,
		Constructor,
		Property,
		Start,
	}
}
