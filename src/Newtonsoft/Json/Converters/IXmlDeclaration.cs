/*
 * XML declaration node contract extending IXmlNode; Version can only be read, while Encoding and
 * Standalone can also be set.
 */
namespace Newtonsoft.Json.Converters
{
	internal interface IXmlDeclaration : Newtonsoft.Json.Converters.IXmlNode
	{
		string Version { get; }
		string Encoding { get; set; }
		string Standalone { get; set; }
	}
}
