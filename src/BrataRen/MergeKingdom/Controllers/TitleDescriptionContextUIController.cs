/*
 * Shows a title-and-description context UI over a tapped world object that meets the subclass's
 * condition; tapping elsewhere or dragging hides it.
 */
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Subclasses pick which entities qualify and supply the context id, title and description.
    /// Every handler returns false, so the touch still reaches the handlers registered after this
    /// one.
    /// </summary>
    public abstract class TitleDescriptionContextUIController : TapHandler, DragHandler
    {
        protected ContextUIController contextUIController;
        protected CameraContainerController cameraContainerController;
        protected DataProvider dataProvider;
        protected GameEntity selected;

        protected TitleDescriptionContextUIController(ContextUIController contextUIController, CameraContainerController cameraContainerController)
        {
            this.contextUIController = contextUIController;
            this.cameraContainerController = cameraContainerController;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
        }

        protected abstract bool EvaluateCustomConditionToShow(GameEntity tapped);

        protected abstract string GetContextId();

        protected abstract string GetTitle();

        protected abstract string GetDescription();

        public bool TapDown(Vector2 touchPos, GameEntity tapped)
        {
            return false;
        }

        public bool TapUp(Vector2 touchPos, GameEntity tapped)
        {
            // Tapping the entity whose UI is already open leaves it open, and the tap is still not
            // claimed.
            if (selected != null && selected == tapped)
            {
                return false;
            }
            // Any other tap, including one on nothing (tapped null), first hides the open UI, so
            // at most one is shown at a time.
            Hide();
            if (tapped != null && tapped.hasGameObject && EvaluateCustomConditionToShow(tapped))
            {
                // Selected is set before the context UI is assigned and before GetTitle and
                // GetDescription are read.
                selected = tapped;
                ContextUIView contextUI = contextUIController.AssignContextUI(GetContextId(), selected.transform);
                contextUI.SetTitle(GetTitle());
                contextUI.SetDescription(GetDescription());
            }
            return false;
        }

        public bool StartDrag(Vector2 touchPos, GameEntity dragged)
        {
            Hide();
            return false;
        }

        public bool Drag(Vector2 touchPos, GameEntity dragged)
        {
            Hide();
            return false;
        }

        public bool EndDrag(Vector2 touchPos, GameEntity dragged)
        {
            Hide();
            return false;
        }

        /// <summary>
        /// Selected is cleared even when nothing was shown, so the next tap on that same entity
        /// opens its UI again.
        /// </summary>
        private void Hide()
        {
            if (selected != null)
            {
                contextUIController.DisableContextUI(selected.transform);
            }
            selected = null;
        }
    }
}
