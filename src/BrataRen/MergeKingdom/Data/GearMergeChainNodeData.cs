/*
 * Public fields describing one node: id, image, state, counts and gem cost.
 */
namespace BrataRen.MergeKingdom.Data {
	public class GearMergeChainNodeData {
		public string id;
		public int count;
		public string image;
		public string state;
		public int amount;
		public int gemCost;
	}
}
