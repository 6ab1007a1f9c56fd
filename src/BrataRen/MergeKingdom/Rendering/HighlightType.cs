/*
 * Highlight kinds; None is 0 and the default, and the rest take 1 to 5.
 */
namespace BrataRen.MergeKingdom.Rendering
{
	public enum HighlightType
	{
		None = 0,
		Drag = 1,
		Merge = 2,
		Heal = 3,
		InvalidDrag = 4,
		UnMergable = 5,
	}
}
