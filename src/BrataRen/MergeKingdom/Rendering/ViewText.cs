using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.Rendering
{
    /// <summary>
    /// The text shown on an object's view in the world (e.g. the amount a coin bag holds); it
    /// writes to the Text on the same GameObject, adding one when there is none.
    /// </summary>
    public class ViewText : MonoBehaviour
    {
        public void SetText(string text)
        {
            Text label = GetComponent<Text>();
            if (label == null)
            {
                label = gameObject.AddComponent<Text>();
            }

            label.text = text;
        }
    }
}
