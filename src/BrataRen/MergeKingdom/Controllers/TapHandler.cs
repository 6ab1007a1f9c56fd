/*
 * Handler interface for tap down and tap up, each given the touch position and the tapped
 * GameEntity.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
	public interface TapHandler
	{
		bool TapDown(UnityEngine.Vector2 touchPos, GameEntity tapped);
		bool TapUp(UnityEngine.Vector2 touchPos, GameEntity tapped);
	}
}
