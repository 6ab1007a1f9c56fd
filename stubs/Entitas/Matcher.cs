// Stand-in for the Entitas ECS library (not on NuGet): matchers that pick entities by the
// component indices they hold. The entity class itself lives in the game and is reached through
// IEntity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Entitas
{
    /// <summary>
    /// What a matcher needs to know of an entity.
    /// </summary>
    public interface IEntity
    {
        bool HasComponents(int[] indices);
        bool HasAnyComponent(int[] indices);
    }

    public interface IMatcher<TEntity> where TEntity : class, IEntity
    {
        /// <summary>
        /// Every index the matcher names, sorted and without duplicates.
        /// </summary>
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface IAllOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity
    {
    }

    public interface IAnyOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity
    {
    }

    /// <summary>
    /// An all-of matcher accepts an entity holding every listed component, an any-of matcher one
    /// holding at least one of them. Two matchers with the same index sets are equal, so a context
    /// hands out one group for both.
    /// </summary>
    public class Matcher<TEntity> : IAllOfMatcher<TEntity>, IAnyOfMatcher<TEntity> where TEntity : class, IEntity
    {
        /// <summary>
        /// Names by component index, used only by ToString; without them the indices are printed.
        /// </summary>
        public string[] componentNames;

        int[] _allOfIndices;
        int[] _anyOfIndices;
        int[] _indices;

        Matcher()
        {
        }

        public int[] indices
        {
            get
            {
                if (_indices == null)
                    _indices = _allOfIndices ?? _anyOfIndices;
                return _indices;
            }
        }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices)
        {
            var matcher = new Matcher<TEntity>();
            matcher._allOfIndices = distinctSorted(indices);
            return matcher;
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers)
        {
            var matcher = (Matcher<TEntity>)AllOf(mergeIndices(matchers));
            matcher.componentNames = getComponentNames(matchers);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices)
        {
            var matcher = new Matcher<TEntity>();
            matcher._anyOfIndices = distinctSorted(indices);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers)
        {
            var matcher = (Matcher<TEntity>)AnyOf(mergeIndices(matchers));
            matcher.componentNames = getComponentNames(matchers);
            return matcher;
        }

        public bool Matches(TEntity entity)
        {
            return (_allOfIndices == null || entity.HasComponents(_allOfIndices))
                && (_anyOfIndices == null || entity.HasAnyComponent(_anyOfIndices));
        }

        public override bool Equals(object obj)
        {
            var other = obj as Matcher<TEntity>;
            return other != null
                && sameIndices(_allOfIndices, other._allOfIndices)
                && sameIndices(_anyOfIndices, other._anyOfIndices);
        }

        public override int GetHashCode()
        {
            int hash = (_allOfIndices == null ? 1 : 2) * 31 + (_anyOfIndices == null ? 1 : 2);
            foreach (var index in indices)
                hash = hash * 31 + index;
            return hash;
        }

        /// <summary>
        /// For example "AllOf(Position, View)", or "AllOf(33, 44)" without names.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            appendIndices(sb, _allOfIndices != null ? "AllOf" : "AnyOf", indices);
            return sb.ToString();
        }

        void appendIndices(StringBuilder sb, string prefix, int[] indexArray)
        {
            sb.Append(prefix).Append("(");
            for (int i = 0; i < indexArray.Length; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                int index = indexArray[i];
                sb.Append(componentNames != null && index < componentNames.Length ? componentNames[index] : index.ToString());
            }
            sb.Append(")");
        }

        static int[] distinctSorted(IEnumerable<int> indices)
        {
            return indices.Distinct().OrderBy(i => i).ToArray();
        }

        static bool sameIndices(int[] a, int[] b)
        {
            if (a == null || b == null)
                return a == b;
            return a.SequenceEqual(b);
        }

        /// <summary>
        /// Each matcher must name exactly one component index.
        /// </summary>
        static int[] mergeIndices(IMatcher<TEntity>[] matchers)
        {
            var indices = new int[matchers.Length];
            for (int i = 0; i < matchers.Length; i++)
            {
                if (matchers[i].indices.Length != 1)
                    throw new EntitasException("matcher.indices.Length must be 1 but was " + matchers[i].indices.Length + "!",
                        "Combine only matchers that name a single component.");
                indices[i] = matchers[i].indices[0];
            }
            return indices;
        }

        static string[] getComponentNames(IMatcher<TEntity>[] matchers)
        {
            foreach (var matcher in matchers)
            {
                var concrete = matcher as Matcher<TEntity>;
                if (concrete != null && concrete.componentNames != null)
                    return concrete.componentNames;
            }
            return null;
        }
    }
}
