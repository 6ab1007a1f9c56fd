/*
 * Serializable x, y, z float triple; as a struct it is copied by value and defaults to all zeros.
 */
namespace BrataRen.Framework.Tutorial
{
	[System.Serializable]
	public struct TutorialVector3
	{
		public float x;
		public float y;
		public float z;
	}
}
