/*
 * A bound list: its value is a comma-separated list of item paths ("root.0,root.1"); for each it
 * makes a child item binding (of itemType, showing itemFields), replacing the former items, then
 * raises OnListItemsCreatedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.DataBinding.UnityComponents
{
    public class ListComponentBinding : ComponentBinding
    {
        public event Action<ListComponentBinding> OnListItemsCreatedEvent;

        /// <summary>
        /// Item creation casts the added component, so this must be ListItemComponentBinding or a
        /// subclass of it.
        /// </summary>
        public Type itemType = typeof(ListItemComponentBinding);
        public string[] itemFields = new string[0];

        private readonly List<ListItemComponentBinding> items = new List<ListItemComponentBinding>();

        public List<ListItemComponentBinding> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Each change rebuilds every item. Old items are unbound before Destroy, which waits until
        /// the end of the frame, so they stop hearing updates at once. For example, "shop.0,
        /// shop.1,,shop.2" makes three children named shop.0, shop.1 and shop.2, and the empty
        /// piece is skipped. A non-string value, an empty string or a missing context leaves the
        /// list empty.
        /// </summary>
        protected override void OnValueChanged(object i_value)
        {
            if (!this)
            {
                return;
            }
            foreach (ListItemComponentBinding item in items)
            {
                if (item != null)
                {
                    item.Unbind();
                    Destroy(item.gameObject);
                }
            }
            items.Clear();

            string list = i_value as string;
            if (!string.IsNullOrEmpty(list) && context != null)
            {
                foreach (string itemPath in list.Split(','))
                {
                    string path = itemPath.Trim();
                    if (path.Length == 0)
                    {
                        continue;
                    }
                    GameObject itemObject = new GameObject(path);
                    itemObject.transform.SetParent(transform, false);
                    ListItemComponentBinding item = (ListItemComponentBinding)itemObject.AddComponent(itemType);
                    // Fields must be set before Bind, because Bind runs OnBound, which reads them.
                    item.fields = itemFields;
                    items.Add(item);
                    item.Bind(context, path);
                }
            }

            // Raised after every rebuild, including one that leaves the list empty.
            if (OnListItemsCreatedEvent != null)
            {
                OnListItemsCreatedEvent(this);
            }
        }
    }
}
