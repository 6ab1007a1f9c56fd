/*
 * Handler interface for a double tap, given the touch position and the GameEntity tapped; what the
 * bool result means is left to implementations.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
	public interface DoubleTapHandler
	{
		bool DoubleTap(UnityEngine.Vector2 touchPos, GameEntity doubleTapped);
	}
}
