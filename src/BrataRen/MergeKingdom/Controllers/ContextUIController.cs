/*
 * Shows context UIs over world objects: at most one per object, made as a child GameObject of
 * the object's transform while assigned, destroyed when disabled (or replaced by another id).
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    public class ContextUIController
    {
        private static readonly Vector3 CONTEXT_UI_OFFSET = new Vector3(0f, 1f, 0f);

        private readonly Dictionary<Transform, ContextUIView> contextUIs = new Dictionary<Transform, ContextUIView>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// Shows the context UI of that id over the target; i_recreate makes it anew even when it
        /// is already shown.
        /// </summary>
        public ContextUIView AssignContextUI(string i_contextId, Transform i_target, bool i_recreate = false)
        {
            return Assign<ContextUIView>(i_contextId, i_target, i_recreate);
        }

        public T AssignContextUI<T>(string i_contextId, Transform i_target) where T : ContextUIView
        {
            return Assign<T>(i_contextId, i_target, false);
        }

        public void DisableContextUI(Transform i_target)
        {
            ContextUIView current;
            if (i_target != null && contextUIs.TryGetValue(i_target, out current))
            {
                contextUIs.Remove(i_target);
                if (current != null)
                {
                    Object.Destroy(current.gameObject);
                }
            }
        }

        public ContextUIView GetContextUI(Transform i_target)
        {
            ContextUIView current;
            return i_target != null && contextUIs.TryGetValue(i_target, out current) && current != null ? current : null;
        }

        private T Assign<T>(string i_contextId, Transform i_target, bool i_recreate) where T : ContextUIView
        {
            ContextUIView current = GetContextUI(i_target);
            if (current != null)
            {
                if (!i_recreate && current.name == i_contextId && current is T)
                {
                    return (T)current;
                }
                DisableContextUI(i_target);
            }
            foreach (Transform stale in new List<Transform>(contextUIs.Keys))
            {
                if (stale == null || contextUIs[stale] == null)
                {
                    contextUIs.Remove(stale);
                }
            }
            GameObject contextUIObject = new GameObject(i_contextId);
            contextUIObject.transform.SetParent(i_target, false);
            contextUIObject.transform.localPosition = CONTEXT_UI_OFFSET;
            T contextUI = contextUIObject.AddComponent<T>();
            contextUI.SetTitle(null);
            contextUIs[i_target] = contextUI;
            return contextUI;
        }
    }
}
