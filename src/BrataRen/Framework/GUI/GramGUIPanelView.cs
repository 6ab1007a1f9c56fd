/*
 * A panel of the GUI: a GameObject named by the panel id, shown while open. Its views are child
 * GameObjects named by view id, made on demand when first asked for. It may have one controller,
 * which hears when the panel appears and disappears.
 */
using UnityEngine;

namespace BrataRen.Framework.GUI
{
    public class GramGUIPanelView : GramGUIView
    {
        public IGramGUIController controller { get; private set; }

        public void AssignController(IGramGUIController i_controller)
        {
            controller = i_controller;
        }

        /// <summary>
        /// The view of that id and kind, made as a child of the panel when there is none.
        /// </summary>
        public T GetView<T>(string i_viewId) where T : GramGUIView
        {
            T view = FindView<T>(transform, i_viewId);
            if (view == null)
            {
                GameObject viewObject = new GameObject(i_viewId);
                viewObject.transform.SetParent(transform, false);
                view = viewObject.AddComponent<T>();
                view.Init();
            }
            return view;
        }

        /// <summary>
        /// The view of that id of any kind; a rect view when there is none.
        /// </summary>
        public GramGUIView GetView(string i_viewId)
        {
            GramGUIView view = FindView<GramGUIView>(transform, i_viewId);
            return view != null ? view : GetView<GramGUIRectView>(i_viewId);
        }

        private static T FindView<T>(Transform i_parent, string i_viewId) where T : GramGUIView
        {
            foreach (T view in i_parent.gameObject.GetComponentsInChildren<T>(true))
            {
                if (view.transform != i_parent && view.name == i_viewId)
                {
                    return view;
                }
            }
            return null;
        }
    }
}
