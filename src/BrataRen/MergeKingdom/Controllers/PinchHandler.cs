/*
 * Handler interface for a pinch, receiving both touch positions and returning a bool.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
	public interface PinchHandler
	{
		bool Pinch(UnityEngine.Vector2 firstTouchPos, UnityEngine.Vector2 secondTouchPos);
	}
}
