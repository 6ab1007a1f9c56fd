// Stand-in for the Entitas ECS library (not on NuGet): the live set of a context's entities that
// a matcher accepts. The context keeps it up to date as components are added and removed.
using System.Collections;
using System.Collections.Generic;

namespace Entitas
{
    public interface IGroup<TEntity> : IEnumerable<TEntity> where TEntity : class, IEntity
    {
        int count { get; }
        TEntity[] GetEntities();
    }

    public class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity
    {
        readonly IMatcher<TEntity> _matcher;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        TEntity[] _entitiesCache;

        internal Group(IMatcher<TEntity> matcher)
        {
            _matcher = matcher;
        }

        public int count { get { return _entities.Count; } }

        internal bool ContainsEntity(TEntity entity)
        {
            return _entities.Contains(entity);
        }

        /// <summary>
        /// A snapshot: later changes to the group do not show in an array already returned.
        /// </summary>
        public TEntity[] GetEntities()
        {
            if (_entitiesCache == null)
            {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        /// <summary>
        /// Adds the entity when the matcher accepts it and drops it otherwise.
        /// </summary>
        internal void HandleEntity(TEntity entity)
        {
            if (_matcher.Matches(entity))
                AddEntity(entity);
            else
                RemoveEntity(entity);
        }

        internal void AddEntity(TEntity entity)
        {
            if (_entities.Add(entity))
                _entitiesCache = null;
        }

        internal void RemoveEntity(TEntity entity)
        {
            if (_entities.Remove(entity))
                _entitiesCache = null;
        }

        /// <summary>
        /// Walks a snapshot, so the loop body may add or destroy entities.
        /// </summary>
        public IEnumerator<TEntity> GetEnumerator()
        {
            return ((IEnumerable<TEntity>)GetEntities()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return "Group(" + _matcher + ")";
        }
    }
}
