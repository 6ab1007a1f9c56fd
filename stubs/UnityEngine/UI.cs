// Stand-in for the Unity engine's UnityEngine.UI components: Button (onClick), Text (text) and
// Image (its sprite). They are components on GameObjects; the host clicks buttons and prints texts.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Text : MonoBehaviour
    {
        private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
