/*
 * Movement kinds: Linear 0 and Bezier 1.
 */
namespace BrataRen.MergeKingdom.Controllers
{
	public enum MovementType
	{
		Linear,
		Bezier,
	}
}
