/*
 * Five anchor positions: CENTER is 0 and so the default, and the four corners take 1 to 4.
 */
namespace BrataRen.Framework.Tutorial
{
	public enum AnchorPos
	{
		CENTER = 0,
		TOP_LEFT = 1,
		TOP_RIGHT = 2,
		BOTTOM_LEFT = 3,
		BOTTOM_RIGHT = 4,
	}
}
