// Stand-in for the Unity engine's scene objects: Object (Destroy, Instantiate, DontDestroyOnLoad,
// the "destroyed equals null" test), GameObject, Component, Behaviour, Transform and RectTransform.
// Objects live in the one scene that PlayerLoop keeps; there is no scene loading.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        // A destroyed object tests false and equals null, as in Unity.
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = x;
            bool yAlive = y;
            if (!xAlive || !yAlive)
            {
                return xAlive == yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? ReferenceEquals(this, o) : (other == null && !this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Destroys at once (Unity waits for the end of the frame): a GameObject with its children
        /// and components, or one component. OnDestroy is sent to awoken behaviours.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                PlayerLoop.DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                PlayerLoop.DestroyComponent(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>
        /// The one scene here is never unloaded, so every object already outlives it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Clones a GameObject (or the GameObject of a component, returning the clone's matching
        /// component) with its components and children. Components are copied member-wise;
        /// references to objects inside the cloned hierarchy point to their copies, and UnityEvent
        /// fields start empty (listeners added at run time are not copied, as in Unity).
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original is GameObject g ? g : (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                Object copy = original.MemberwiseCloneObject();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            root.transform.localPosition = sourceRoot.transform.position;
            foreach (Object clone in map.Values)
            {
                if (clone is Component component && !(clone is Transform))
                {
                    RemapFields(component, map);
                }
            }
            foreach (Object clone in map.Values)
            {
                if (clone is MonoBehaviour behaviour)
                {
                    PlayerLoop.AddBehaviour(behaviour);
                }
            }
            return (T)map[original];
        }

        internal Object MemberwiseCloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_Destroyed = false;
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            if (source.transform is RectTransform)
            {
                copy.AddComponent<RectTransform>();
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.m_Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and leaves lists, arrays and other reference-type values shared with the
                // original; Unity's Instantiate copies only serialized fields and gives the clone
                // its own copies of serialized lists and classes.
                var clone = (Component)component.MemberwiseCloneObject();
                clone.m_GameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.m_Awoken = false;
                    behaviour.m_Started = false;
                }
                copy.m_Components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                Transform childCopy = CloneTree(child.gameObject, map).transform;
                childCopy.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy);
            }
            return copy;
        }

        private static void RemapFields(Component clone, Dictionary<Object, Object> map)
        {
            for (Type type = clone.GetType(); IsUserFacing(type); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(clone);
                    // Only fields that hold an Object directly are remapped, so an Object held
                    // inside a list or array field still points at the original, whereas Unity
                    // also remaps hierarchy references kept in serialized lists and arrays.
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                    {
                        field.SetValue(clone, mapped);
                    }
                    else if (value is UnityEvent)
                    {
                        field.SetValue(clone, Activator.CreateInstance(value.GetType()));
                    }
                }
            }
        }

        // The stand-in's own component types whose fields are copied like the game's (e.g. a
        // Button's onClick); the base classes' bookkeeping fields are not.
        private static bool IsUserFacing(Type type)
        {
            return type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(Object);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_ActiveSelf = true;
        private Transform m_Transform;

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            PlayerLoop.Register(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !m_Destroyed && m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating wakes (Awake) the behaviours that were added while inactive; deactivating
        /// stops the coroutines of the behaviours below it.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf)
            {
                return;
            }
            m_ActiveSelf = value;
            // Activation only wakes behaviours with Awake and deactivation only stops coroutines;
            // no OnEnable or OnDisable is sent, unlike Unity.
            PlayerLoop.OnActivationChanged(this);
        }

        internal void SetActiveSilently(bool value)
        {
            m_ActiveSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Awake runs now when the GameObject is active, else when it becomes active.
        /// Adding a RectTransform turns the Transform into one, keeping parent and children.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return m_Transform;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || typeof(Transform).IsAssignableFrom(componentType))
            {
                throw new ArgumentException("AddComponent: cannot add a component of type " + componentType);
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.AddBehaviour(behaviour);
            }
            return component;
        }

        private void ReplaceTransform(Transform replacement)
        {
            Transform old = m_Transform;
            replacement.m_GameObject = this;
            replacement.localPosition = old.localPosition;
            replacement.localScale = old.localScale;
            Transform parent = old.parent;
            old.SetParent(null, false);
            replacement.SetParent(parent, false);
            foreach (Transform child in old.m_Children.ToArray())
            {
                child.SetParent(replacement, false);
            }
            m_Components[m_Components.IndexOf(old)] = replacement;
            m_Transform = replacement;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches this GameObject, then its children depth first; inactive ones only when asked.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectComponents(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectComponents<T>(GameObject gameObject, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.m_Components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in gameObject.transform.m_Children)
            {
                CollectComponents(child.gameObject, includeInactive, found);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            // Setting enabled only changes the flag: no OnEnable or OnDisable is sent, which Unity
            // does; as in Unity, a disabled behaviour's coroutines keep running, since a coroutine
            // step checks only the GameObject's activity.
            set { m_Enabled = value; }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Positions without rotation: the world position is the parent's world position plus the
    /// local position (scale does not enter it).
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Transform parent
        {
            get { return m_Parent; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// worldPositionStays keeps the world position (the local one is recomputed); otherwise
        /// the local position is kept.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (m_GameObject != null)
            {
                PlayerLoop.OnActivationChanged(m_GameObject);
            }
        }
    }

    public class RectTransform : Transform
    {
        internal RectTransform()
        {
        }
    }
}
