/*
 * Writes a container entity's fill count into a ViewText on its view object, adding that component
 * when the view has none.
 */
using BrataRen.MergeKingdom.Rendering;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Shows how full a container object is: its view's text reads "held/max".
    /// </summary>
    public class ContainerStateController
    {
        public void UpdateContainerView(GameEntity container)
        {
            // Other entities are skipped, so any entity may be passed.
            if (container == null || !container.hasObjectContainer || !container.hasView)
            {
                return;
            }

            ViewText viewText = container.viewObject.GetComponent<ViewText>();
            if (viewText == null)
            {
                viewText = container.viewObject.AddComponent<ViewText>();
            }

            // With 3 of 10 held, this reads "3/10".
            viewText.SetText(container.objectContainer.currObjectCount + "/" + container.objectContainer.maxSize);
        }
    }
}
