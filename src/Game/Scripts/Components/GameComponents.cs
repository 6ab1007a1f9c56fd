/*
 * The newer game components (see GameComponentsLookup). Flag components carry no data: only their
 * presence on an entity counts.
 */
using Entitas;
using BrataRen.MergeKingdom.Data;

namespace Game.Scripts.Components
{
    public class ExpeditionItemComponent : IComponent
    {
        public string itemType;
    }

    public class ExperienceValueItemComponent : IComponent
    {
        public float value;
    }

    public class HeroBoostObjectComponent : IComponent
    {
        public HeroBoostDataVO data;
    }

    public class LockedGameObjectComponent : IComponent
    {
    }

    public class SagaCampaignChestComponent : IComponent
    {
    }

    public class StorableComponent : IComponent
    {
    }
}
