/*
 * BSON element type codes as signed bytes: ordinary types run from 1 to 18, MinKey is -1 (the
 * signed reading of byte 0xFF) and MaxKey is 127.
 */
namespace Newtonsoft.Json.Bson
{
	internal enum BsonType : sbyte
	{
		Number = 1,
		String = 2,
		Object = 3,
		Array = 4,
		Binary = 5,
		Undefined = 6,
		Oid = 7,
		Boolean = 8,
		Date = 9,
		Null = 10,
		Regex = 11,
		Reference = 12,
		Code = 13,
		Symbol = 14,
		CodeWScope = 15,
		Integer = 16,
		TimeStamp = 17,
		Long = 18,
		MinKey = -1,
		MaxKey = 127,
	}
}
