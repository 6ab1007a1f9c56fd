/*
 * The grid battle's components (see GameComponentsLookup). The grid battle is not built, so only
 * the fields whose types exist are here: the cell position (CellPos), anchor points, context UI,
 * character state machine and stats controller types exist nowhere and their fields are left out.
 */
using Entitas;

namespace BrataRen.MergeKingdom.Battle.Components
{
    public class BattleCellComponent : IComponent
    {
        public GameEntity occupant;
    }

    public class BattleEntityComponent : IComponent
    {
        public GameEntity gridEntity;
        public Side side;
        public bool bDead;
        public Facing facing;
    }

    public class BattleMovementComponent : IComponent
    {
        public bool bActive;
        public float fProgress;
        public float fSpeedScale;
        public int initialDeployPos;
        public int initialRow;
    }

    public class BattleObjectInfoComponent : IComponent
    {
    }

    public class CharacterComponent : IComponent
    {
    }

    public class CharacterStateMachineComponent : IComponent
    {
    }

    public class CharacterStatsComponent : IComponent
    {
    }

    public class ProjectileComponent : IComponent
    {
    }

    public class StatusTrackingComponent : IComponent
    {
    }
}
