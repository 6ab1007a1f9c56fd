/*
 * Token kinds, implicitly numbered from None 0 to Bytes 17, so None is the default and inserting a
 * member renumbers every later one.
 */
namespace Newtonsoft.Json
{
	public enum JsonToken
	{
		None,
		StartObject,
		StartArray,
		StartConstructor,
		PropertyName,
		Comment,
		Raw,
		Integer,
		Float,
		String,
		Boolean,
		Null,
		Undefined,
		EndObject,
		EndArray,
		EndConstructor,
		Date,
		Bytes,
	}
}
