/*
 * The game's context: creates GameEntity instances that share one set of component pools and
 * keeps its groups in step with every component added to or removed from them.
 */
using System.Collections.Generic;
using Entitas;

public sealed partial class GameContext : Context<GameEntity>
{
    private readonly Stack<IComponent>[] _componentPools = new Stack<IComponent>[GameComponentsLookup.TotalComponents];
    private readonly PoolMetaData _poolMetaData = new PoolMetaData("Game", GameComponentsLookup.componentNames, GameComponentsLookup.componentTypes);

    protected override GameEntity NewEntity(int creationIndex)
    {
        var entity = new GameEntity(_componentPools, _poolMetaData);
        entity._creationIndex = creationIndex;
        entity.OnComponentAdded += onComponentAddedOrRemoved;
        entity.OnComponentRemoved += onComponentAddedOrRemoved;
        return entity;
    }

    protected override void DestroyComponents(GameEntity entity)
    {
        entity.destroy();
    }

    private void onComponentAddedOrRemoved(Entity entity, int index, IComponent component)
    {
        OnEntityChanged((GameEntity)entity);
    }
}
