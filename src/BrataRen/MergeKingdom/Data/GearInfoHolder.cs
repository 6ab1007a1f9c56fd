/*
 * Holds one gear entry's images, required-level text, equipped and required flags, state and
 * index.
 */
namespace BrataRen.MergeKingdom.Data {
	public class GearInfoHolder {
		public string id;
		public string image;
		public string requiredImage;
		public string requiredLevelText;
		public bool equipped;
		public bool requiredExists;
		public string state;
		public int index;
	}
}
