/*
 * Position info for a JSON item; HasLineInfo reports whether LineNumber and LinePosition hold
 * usable values.
 */
namespace Newtonsoft.Json
{
	public interface IJsonLineInfo
	{
		bool HasLineInfo();
		int LineNumber { get; }
		int LinePosition { get; }
	}
}
