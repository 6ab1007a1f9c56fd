/*
 * Output formatting: None 0 (the default) or Indented 1.
 */
namespace Newtonsoft.Json
{
	public enum Formatting
	{
		None,
		Indented,
	}
}
