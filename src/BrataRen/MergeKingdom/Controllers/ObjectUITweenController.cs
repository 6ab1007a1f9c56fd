using System;
using BrataRen.Framework.Services;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Flies a world object to a view of a GUI panel (e.g. a collected resource to its counter in
    /// the top bar), then calls onComplete. The flight starts after delay seconds and lasts
    /// duration; a Bezier flight eases in, a linear one does not. A text, when given, floats up
    /// from the object as it leaves. Without an object that can move, onComplete runs after the
    /// delay.
    /// </summary>
    public class ObjectUITweenController
    {
        public void MoveToUI(GameEntity entity, string panelId, string viewId, string text, float textSize, float delay, float duration, MovementType movementType, Action onComplete)
        {
            if (entity == null || !entity.hasTween || !entity.hasView)
            {
                MergeKingdomUtils.DelayedCall(delay, onComplete, false);
                return;
            }

            if (!string.IsNullOrEmpty(text))
            {
                ObjectFactory objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
                objectFactory.ShowFloatingTextInWorld(text, entity.GetPosition(), duration, UnityEngine.Color.white);
            }

            Easing.Functions easeType = movementType == MovementType.Bezier ? Easing.Functions.QuadraticEaseIn : Easing.Functions.Linear;
            MergeKingdomUtils.DelayedCall(delay, () =>
            {
                if (entity.hasTween && entity.hasView)
                {
                    entity.MoveToPosition(MergeKingdomUtils.GetUIObjectWorldPosition(panelId, viewId), duration, easeType, onComplete);
                }
                else if (onComplete != null)
                {
                    onComplete();
                }
            }, false);
        }
    }
}
