/*
 * A binding on a view: shows the value at its context path as the text of the view's UI Text,
 * and follows the value as it changes.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.Framework.DataBinding.UnityComponents
{
    public class ComponentBinding : MonoBehaviour
    {
        public string ContextPath;

        /// <summary>
        /// Null while unbound; Unbind uses it to tell whether there is anything to undo.
        /// </summary>
        protected Core.Context context;

        /// <summary>
        /// Unbinding first means a rebind leaves no listener behind on the old path. The listener
        /// is added before OnBound so subclasses find context and ContextPath already set. The
        /// current value is shown next, and only then is the context told, so a
        /// RegisterOnComponentBindingEvent handler gets a binding that already shows its value.
        /// </summary>
        public void Bind(Core.Context i_context, string i_path)
        {
            Unbind();
            context = i_context;
            ContextPath = i_path;
            context.AddListener(ContextPath, OnValueChanged);
            OnBound();
            OnValueChanged(context.GetValue<object>(ContextPath));
            context.OnComponentBound(this);
        }

        public virtual void Unbind()
        {
            if (context == null)
            {
                return;
            }
            // Removal uses the same method group that was added, and delegates on the same target
            // and method compare equal.
            context.RemoveListener(ContextPath, OnValueChanged);
            context.OnComponentUnbound(this);
            context = null;
        }

        protected virtual void OnBound()
        {
        }

        protected virtual void OnValueChanged(object i_value)
        {
            SetText(FormatValue(i_value));
        }

        protected void SetText(string i_text)
        {
            // Unity's destroyed-object check: a listener can still fire after Destroy and before
            // OnDestroy unbinds.
            if (!this)
            {
                return;
            }
            // A view with no Text gets one on first use.
            Text text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
            text.text = i_text;
        }

        /// <summary>
        /// Floats and doubles show at most two decimals, so 0.5f gives "0.5", 2.0 gives "2" and
        /// 1.236 gives "1.24". Other values use the invariant culture, and null gives "".
        /// </summary>
        public static string FormatValue(object i_value)
        {
            if (i_value == null)
            {
                return string.Empty;
            }
            if (i_value is float || i_value is double)
            {
                return Convert.ToDouble(i_value).ToString("0.##", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(i_value, CultureInfo.InvariantCulture);
        }

        private void OnDestroy()
        {
            Unbind();
        }
    }
}
