/*
 * Store item kinds from CoinPack 0 to ItemPack 4; CoinPack is the default.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum StoreItemType
	{
		CoinPack = 0,
		GemPack = 1,
		GemPack30Day = 2,
		StarterPack = 3,
		ItemPack = 4,
	}
}
