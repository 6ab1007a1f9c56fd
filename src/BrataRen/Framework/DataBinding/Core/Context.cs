/*
 * A data-binding context: values kept by dotted path ("game.ui.player.level"). Setting a value
 * tells the listeners of that path (bindings on views); objects load as their path plus one path
 * per public field or property, and lists of objects as "root.i.field".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using BrataRen.Framework.DataBinding.UnityComponents;

namespace BrataRen.Framework.DataBinding.Core
{
    public class Context
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, Action<object>> listeners = new Dictionary<string, Action<object>>();
        private readonly Dictionary<string, Action<ComponentBinding>> componentBindingEvents = new Dictionary<string, Action<ComponentBinding>>();
        private readonly Dictionary<string, ComponentBinding> componentBindings = new Dictionary<string, ComponentBinding>();

        public string id { get; private set; }

        public Context(string i_id)
        {
            id = i_id;
        }

        /// <summary>
        /// Sets the value at a path and tells its listeners when it changed (always when forced).
        /// </summary>
        public void SetValue(string i_path, object i_value, bool i_forceUpdate = false)
        {
            object old;
            bool had = values.TryGetValue(i_path, out old);
            values[i_path] = i_value;
            if (had && Equals(old, i_value) && !i_forceUpdate)
            {
                return;
            }
            Action<object> listener;
            if (listeners.TryGetValue(i_path, out listener) && listener != null)
            {
                listener(i_value);
            }
        }

        /// <summary>
        /// The value at a path as T (numbers and enums converted); default(T) when unset or of
        /// another kind.
        /// </summary>
        public T GetValue<T>(string i_path)
        {
            object value;
            if (!values.TryGetValue(i_path, out value) || value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum)
                {
                    return (T)(value is string ? Enum.Parse(target, (string)value) : Enum.ToObject(target, value));
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
            }
            return default(T);
        }

        public void LoadObjectIntoContext(string i_path, object i_object)
        {
            SetValue(i_path, i_object, true);
            if (i_object == null || i_object is string || i_object.GetType().IsPrimitive || i_object.GetType().IsEnum)
            {
                return;
            }
            Type type = i_object.GetType();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                SetValue(i_path + "." + field.Name, field.GetValue(i_object));
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    SetValue(i_path + "." + property.Name, property.GetValue(i_object));
                }
            }
        }

        public void LoadObjectsIntoContext(string i_rootPath, object[] i_objects)
        {
            for (int i = 0; i < i_objects.Length; i++)
            {
                LoadObjectIntoContext(i_rootPath + "." + i, i_objects[i]);
            }
        }

        /// <summary>
        /// Calls i_onBinding with the binding bound to the path: now if there is one, and each
        /// time one binds to it. A new registration for a path replaces the last.
        /// </summary>
        public void RegisterOnComponentBindingEvent(string i_path, Action<ComponentBinding> i_onBinding)
        {
            componentBindingEvents[i_path] = i_onBinding;
            ComponentBinding binding;
            if (componentBindings.TryGetValue(i_path, out binding) && binding != null)
            {
                i_onBinding(binding);
            }
        }

        public void AddListener(string i_path, Action<object> i_listener)
        {
            Action<object> listener;
            listeners.TryGetValue(i_path, out listener);
            listeners[i_path] = listener + i_listener;
        }

        public void RemoveListener(string i_path, Action<object> i_listener)
        {
            Action<object> listener;
            if (listeners.TryGetValue(i_path, out listener))
            {
                listeners[i_path] = listener - i_listener;
            }
        }

        /// <summary>
        /// A binding has bound to its path: the handler registered for the path hears of it.
        /// </summary>
        public void OnComponentBound(ComponentBinding i_binding)
        {
            componentBindings[i_binding.ContextPath] = i_binding;
            Action<ComponentBinding> onBinding;
            if (componentBindingEvents.TryGetValue(i_binding.ContextPath, out onBinding) && onBinding != null)
            {
                onBinding(i_binding);
            }
        }

        public void OnComponentUnbound(ComponentBinding i_binding)
        {
            ComponentBinding binding;
            if (componentBindings.TryGetValue(i_binding.ContextPath, out binding) && ReferenceEquals(binding, i_binding))
            {
                componentBindings.Remove(i_binding.ContextPath);
            }
        }
    }
}
