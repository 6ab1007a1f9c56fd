/*
 * BSON binary subtype codes stored as one unsigned byte; no member has the value 4, and
 * UserDefined is 128, which still fits a byte.
 */
using System;

namespace Newtonsoft.Json.Bson
{
	internal enum BsonBinaryType : byte
	{
		Binary = 0,
		Function = 1,
		/// <summary>
		/// The Obsolete attribute makes any use of Data raise a compiler warning.
		/// </summary>
		[System.Obsolete("This type has been deprecated in the BSON specification. Use Binary instead.")]
		Data = 2,
		Uuid = 3,
		Md5 = 5,
		UserDefined = 128,
	}
}
