/*
 * A context UI over a world object: a GameObject named by its context id, a child of the object's
 * transform, whose text shows its title and description (the id until a title is set).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.Controllers
{
    public class ContextUIView : MonoBehaviour
    {
        private string title;
        private string description;

        public void SetTitle(string i_title)
        {
            title = i_title;
            Refresh();
        }

        public void SetDescription(string i_description)
        {
            description = i_description;
            Refresh();
        }

        protected virtual IEnumerable<string> GetLines()
        {
            yield return string.IsNullOrEmpty(title) ? name : title;
            if (!string.IsNullOrEmpty(description))
            {
                yield return description;
            }
        }

        protected void Refresh()
        {
            Text text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
            text.text = string.Join(" ", GetLines());
        }

        /// <summary>
        /// A button below the context UI, named by the context id and i_suffix.
        /// </summary>
        protected Button GetButton(string i_suffix)
        {
            string buttonName = name + i_suffix;
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                if (button.name == buttonName)
                {
                    return button;
                }
            }
            GameObject buttonObject = new GameObject(buttonName);
            buttonObject.transform.SetParent(transform, false);
            return buttonObject.AddComponent<Button>();
        }
    }
}
