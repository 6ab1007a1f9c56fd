// Stand-in for the Entitas ECS library (not on NuGet): reusable scratch lists, and the helper that
// turns a component type name into a component name.
using System.Collections.Generic;

namespace Entitas
{
    /// <summary>
    /// Hands out cleared lists and takes them back, so repeated short-lived lists are not
    /// reallocated.
    /// </summary>
    public static class EntitasCache
    {
        static readonly Stack<List<IComponent>> _componentLists = new Stack<List<IComponent>>();
        static readonly Stack<List<int>> _intLists = new Stack<List<int>>();

        public static List<IComponent> GetIComponentList()
        {
            return _componentLists.Count > 0 ? _componentLists.Pop() : new List<IComponent>();
        }

        public static void PushIComponentList(List<IComponent> list)
        {
            list.Clear();
            _componentLists.Push(list);
        }

        public static List<int> GetIntList()
        {
            return _intLists.Count > 0 ? _intLists.Pop() : new List<int>();
        }

        public static void PushIntList(List<int> list)
        {
            list.Clear();
            _intLists.Push(list);
        }
    }

    public static class EntitasStringExtensions
    {
        const string COMPONENT_SUFFIX = "Component";

        /// <summary>
        /// "PositionComponent" gives "Position"; a name without the suffix comes back unchanged.
        /// </summary>
        public static string RemoveComponentSuffix(this string type)
        {
            return type.EndsWith(COMPONENT_SUFFIX)
                ? type.Substring(0, type.Length - COMPONENT_SUFFIX.Length)
                : type;
        }
    }
}
