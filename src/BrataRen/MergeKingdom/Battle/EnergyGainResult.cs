/*
 * Energy gain outcomes, valued NoGain 0 up to ReachedLimit 2.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum EnergyGainResult
	{
		NoGain,
		ShortOfLimit,
		ReachedLimit,
	}
}
