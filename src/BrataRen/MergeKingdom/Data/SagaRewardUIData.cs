/*
 * Plain data holder whose public fields carry no logic or validation.
 */
namespace BrataRen.MergeKingdom.Data {
	public class SagaRewardUIData {
		public string id;
		public string image;
		public string amount;
		public bool enable;
		public int runningTotal;
		public string chanceText;
	}
}
