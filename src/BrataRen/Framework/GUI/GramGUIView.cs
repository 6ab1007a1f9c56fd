/*
 * A view of the GUI: a GameObject whose name is the view's id.
 */
using UnityEngine;

namespace BrataRen.Framework.GUI
{
    public class GramGUIView : MonoBehaviour, IGramView
    {
        public virtual void Init()
        {
        }

        public string GetId()
        {
            return name;
        }
    }
}
