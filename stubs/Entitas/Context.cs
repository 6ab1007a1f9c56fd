// Stand-in for the Entitas ECS library (not on NuGet): the context that creates and destroys
// entities and keeps one group per matcher. The entity class lives in the game, so a derived
// context builds and destroys entities and reports each component change through
// OnEntityChanged.
using System.Collections.Generic;

namespace Entitas
{
    public abstract class Context<TEntity> where TEntity : class, IEntity
    {
        readonly Group<TEntity> _entities = new Group<TEntity>(null);
        readonly Dictionary<IMatcher<TEntity>, Group<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, Group<TEntity>>();
        readonly List<Group<TEntity>> _groupList = new List<Group<TEntity>>();
        int _creationIndex;

        /// <summary>
        /// Builds an entity with the given creation index; the derived context wires the entity's
        /// component events to OnEntityChanged.
        /// </summary>
        protected abstract TEntity NewEntity(int creationIndex);

        /// <summary>
        /// Disables the entity and removes its components (their removal still reaches
        /// OnEntityChanged), then detaches its change handlers.
        /// </summary>
        protected abstract void DestroyComponents(TEntity entity);

        public TEntity CreateEntity()
        {
            var entity = NewEntity(_creationIndex++);
            _entities.AddEntity(entity);
            OnEntityChanged(entity);
            return entity;
        }

        /// <summary>
        /// Throws when the entity is not (or no longer) in this context.
        /// </summary>
        public void DestroyEntity(TEntity entity)
        {
            if (!_entities.ContainsEntity(entity))
                throw new EntitasException("'" + this + "' cannot destroy " + entity + "!",
                    "Did you call context.DestroyEntity() on a wrong context or twice on the same entity?");
            _entities.RemoveEntity(entity);
            DestroyComponents(entity);
            for (int i = 0; i < _groupList.Count; i++)
                _groupList[i].RemoveEntity(entity);
        }

        public bool HasEntity(TEntity entity)
        {
            return _entities.ContainsEntity(entity);
        }

        public TEntity[] GetEntities()
        {
            return _entities.GetEntities();
        }

        public TEntity[] GetEntities(IMatcher<TEntity> matcher)
        {
            return GetGroup(matcher).GetEntities();
        }

        /// <summary>
        /// Equal matchers share one group, filled with the matching entities when first asked for.
        /// </summary>
        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher)
        {
            Group<TEntity> group;
            if (!_groups.TryGetValue(matcher, out group))
            {
                group = new Group<TEntity>(matcher);
                foreach (var entity in _entities)
                    group.HandleEntity(entity);
                _groups.Add(matcher, group);
                _groupList.Add(group);
            }
            return group;
        }

        /// <summary>
        /// Called after a component of the entity was added or removed: every group takes the
        /// entity in or drops it as its matcher now decides.
        /// </summary>
        protected void OnEntityChanged(TEntity entity)
        {
            if (!_entities.ContainsEntity(entity))
                return;
            for (int i = 0; i < _groupList.Count; i++)
                _groupList[i].HandleEntity(entity);
        }
    }
}
