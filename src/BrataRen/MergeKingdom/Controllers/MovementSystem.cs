using Entitas;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Moves every entity whose tween is running a frame further along its eased path; at the end
    /// the view stands exactly on the target and the tween's onComplete runs. Walkers (path
    /// finders) face their way while moving and stop walking on arrival.
    /// </summary>
    public class MovementSystem : IExecuteSystem
    {
        private static readonly IMatcher<GameEntity> MOVING = GameMatcher.AllOf(GameMatcher.DirtyTween, GameMatcher.Tween, GameMatcher.View);

        public void Execute()
        {
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(MOVING))
            {
                if (!entity.hasTween || !entity.hasView || !entity.tween.isDirty)
                {
                    continue;
                }

                var tween = entity.tween;
                tween.currDuration += Time.deltaTime;
                float progress = tween.duration > 0f ? Mathf.Clamp01(tween.currDuration / tween.duration) : 1f;
                bool done = progress >= 1f;
                Vector3 position = done ? tween.targetPosition : tween.startPosition + ((tween.targetPosition - tween.startPosition) * Easing.Interpolate(progress, tween.easeType));
                if (entity.hasPosition)
                {
                    entity.SetPosition(position);
                }
                else
                {
                    entity.transform.position = position;
                }

                if (entity.hasPathFinder)
                {
                    entity.UpdateOrientation();
                }

                if (done)
                {
                    tween.isDirty = false;
                    entity.isDirtyTween = false;
                    if (entity.hasPathFinder && entity.HasReachedDestination())
                    {
                        entity.StopTween();
                    }

                    var onComplete = tween.onComplete;
                    tween.onComplete = null;
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
            }
        }
    }
}
