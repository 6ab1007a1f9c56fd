/*
 * A button view: a UI Button on the view's GameObject, labelled with the view's id.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BrataRen.Framework.GUI
{
    public class GramGUIButtonView : GramGUIView
    {
        private Button button;

        public override void Init()
        {
            gameObject.AddComponent<RectTransform>();
            button = GetComponent<Button>() ?? gameObject.AddComponent<Button>();
            Text label = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
            label.text = GetId();
        }

        public void AddListener(UnityAction i_listener)
        {
            button.onClick.AddListener(i_listener);
        }
    }
}
