/*
 * Holds the button and label of one variant entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.Tools.ABTestSelector
{
    public class ABTestSelectorItemController : MonoBehaviour
    {
        public Button button;
        public Text text;
    }
}
