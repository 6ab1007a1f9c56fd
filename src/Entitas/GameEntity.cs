/*
 * The entity of the game context: Entitas.Entity with the accessors of the components added after
 * its generated ones. GameContext creates every GameEntity, sharing its component pools and the
 * names and types of GameComponentsLookup.
 */
using System.Collections.Generic;
using Entitas;
using BrataRen.MergeKingdom.Data;
using Game.Scripts.Components;

public sealed partial class GameEntity : Entity, IEntity
{
    private static readonly SagaCampaignChestComponent sagaCampaignChestComponent = new SagaCampaignChestComponent();

    public GameEntity(Stack<IComponent>[] componentPools, PoolMetaData poolMetaData)
        : base(GameComponentsLookup.TotalComponents, componentPools, poolMetaData)
    {
    }

    public HeroBoostObjectComponent heroBoostObject { get { return (HeroBoostObjectComponent)GetComponent(GameComponentsLookup.HeroBoostObject); } }

    public bool hasHeroBoostObject { get { return HasComponent(GameComponentsLookup.HeroBoostObject); } }

    public GameEntity AddHeroBoostObject(HeroBoostDataVO newData)
    {
        var component = CreateComponent<HeroBoostObjectComponent>(GameComponentsLookup.HeroBoostObject);
        component.data = newData;
        AddComponent(GameComponentsLookup.HeroBoostObject, component);
        return this;
    }

    public bool isSagaCampaignChest
    {
        get { return HasComponent(GameComponentsLookup.SagaCampaignChest); }
        set
        {
            if (value != isSagaCampaignChest)
            {
                if (value)
                {
                    AddComponent(GameComponentsLookup.SagaCampaignChest, sagaCampaignChestComponent);
                }
                else
                {
                    RemoveComponent(GameComponentsLookup.SagaCampaignChest);
                }
            }
        }
    }
}
