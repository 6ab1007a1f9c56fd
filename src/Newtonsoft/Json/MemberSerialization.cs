/*
 * Member serialization mode; OptOut is 0 and the default.
 */
namespace Newtonsoft.Json
{
	public enum MemberSerialization
	{
		OptOut = 0,
		OptIn = 1,
	}
}
