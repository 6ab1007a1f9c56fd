/*
 * Handler interface for the three phases of a drag; each phase gets the touch position and the
 * dragged GameEntity and returns a bool whose meaning implementations decide.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
	public interface DragHandler
	{
		bool StartDrag(UnityEngine.Vector2 touchPos, GameEntity dragged);
		bool Drag(UnityEngine.Vector2 touchPos, GameEntity dragged);
		bool EndDrag(UnityEngine.Vector2 touchPos, GameEntity dragged);
	}
}
