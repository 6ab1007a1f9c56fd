/*
 * Serializable pair of float screen coordinates; as a struct it is copied by value and defaults to
 * (0, 0).
 */
namespace BrataRen.Framework.Tutorial
{
	[System.Serializable]
	public struct ScreenPosition
	{
		public float x;
		public float y;
	}
}
