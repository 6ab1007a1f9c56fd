/*
 * Two animation event values, SAMPLE_1 0 and SAMPLE_2 1.
 */
namespace BrataRen.MergeKingdom.Controllers
{
	public enum AnimationEvent
	{
		SAMPLE_1 = 0,
		SAMPLE_2 = 1,
	}
}
