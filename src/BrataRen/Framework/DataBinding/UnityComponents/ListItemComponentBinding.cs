/*
 * One item of a bound list: a clickable GameObject named by its context path ("root.i"), showing
 * the values of the item's fields ("root.i.field") it is told to show.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace BrataRen.Framework.DataBinding.UnityComponents
{
    public class ListItemComponentBinding : ComponentBinding
    {
        public string[] fields = new string[0];

        private readonly List<string> fieldPaths = new List<string>();

        /// <summary>
        /// Runs inside Bind with context already set. It gives the item a Button so it can be
        /// clicked, and it listens to each field path. The same OnValueChanged handles changes on
        /// the item's own path and on its field paths.
        /// </summary>
        protected override void OnBound()
        {
            if (GetComponent<Button>() == null)
            {
                gameObject.AddComponent<Button>();
            }
            foreach (string field in fields)
            {
                string fieldPath = ContextPath + "." + field;
                fieldPaths.Add(fieldPath);
                context.AddListener(fieldPath, OnValueChanged);
            }
        }

        /// <summary>
        /// Field listeners must go before base.Unbind clears context. Clearing fieldPaths keeps a
        /// rebind from adding them twice.
        /// </summary>
        public override void Unbind()
        {
            if (context != null)
            {
                foreach (string fieldPath in fieldPaths)
                {
                    context.RemoveListener(fieldPath, OnValueChanged);
                }
            }
            fieldPaths.Clear();
            base.Unbind();
        }

        /// <summary>
        /// With fields, the passed value is ignored and every field is read again, joining the
        /// non-empty ones with spaces. For example, fields {name, level} holding "Oak" and 3 give
        /// "Oak 3", and a null name gives "3". With no fields, the item shows the value at its own
        /// path.
        /// </summary>
        protected override void OnValueChanged(object i_value)
        {
            if (context == null || fieldPaths.Count == 0)
            {
                base.OnValueChanged(i_value);
                return;
            }
            List<string> texts = new List<string>();
            foreach (string fieldPath in fieldPaths)
            {
                string text = FormatValue(context.GetValue<object>(fieldPath));
                if (!string.IsNullOrEmpty(text))
                {
                    texts.Add(text);
                }
            }
            SetText(string.Join(" ", texts));
        }
    }
}
