/*
 * A plain rectangle view: a placeholder area that other components (e.g. bindings) fill.
 */
using UnityEngine;

namespace BrataRen.Framework.GUI
{
    public class GramGUIRectView : GramGUIView
    {
        public override void Init()
        {
            gameObject.AddComponent<RectTransform>();
        }
    }
}
