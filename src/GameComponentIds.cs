/*
 * Numbers every game component, and each number is also the slot in componentNames and
 * componentTypes that describes the same component. TotalComponents gives the count that both
 * arrays hold.
 */
using Game.Scripts.Components;
using BrataRen.MergeKingdom.Components;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Battle.Components;

/// <summary>
/// The indices run from 0 with no gaps. 0..44 follow the alphabetical order of the component type
/// names; the components added later take 45..57, again alphabetical, so no earlier index moves.
/// Inserting a component shifts every index after it, so the constants, both arrays and
/// TotalComponents must change together.
/// </summary>
public static class GameComponentsLookup {
    public const int BattleKnight = 0;
    public const int Cloud = 1;
    public const int CoinBag = 2;
    public const int DirtyCloud = 3;
    public const int DirtyObject = 4;
    public const int DirtyTween = 5;
    public const int DungeonBoss = 6;
    public const int DungeonCampaign = 7;
    public const int Dupe = 8;
    public const int EntityIsHealed = 9;
    public const int ExpansionPiece = 10;
    public const int ExpeditionItem = 11;
    public const int ExperienceValueItem = 12;
    public const int Floating = 13;
    public const int Footprint = 14;
    public const int GameObject = 15;
    public const int Gear = 16;
    public const int GearHolder = 17;
    public const int GemChest30Day = 18;
    public const int Grid = 19;
    public const int Harvestable = 20;
    public const int Harvester = 21;
    public const int HeroController = 22;
    public const int HeroLevel = 23;
    public const int HeroPedestal = 24;
    public const int HeroQuestBuilding = 25;
    public const int Hut = 26;
    public const int Knight = 27;
    public const int LootContainer = 28;
    public const int Mission = 29;
    public const int ObjectContainer = 30;
    public const int PathFinder = 31;
    public const int Phoenix = 32;
    public const int Position = 33;
    /// <summary>
    /// QuestActor gets 34 and Quest gets 35 because the order follows the type names. QuestActor
    /// sorts before QuestComponent, even though the bare name "Quest" would sort first.
    /// </summary>
    public const int QuestActor = 34;
    public const int Quest = 35;
    public const int Recipe = 36;
    public const int RegionMember = 37;
    public const int ShowUnselectSpeedUpHUD = 38;
    public const int State = 39;
    public const int TapSequenceAction = 40;
    public const int TimedAction = 41;
    public const int TimedChest = 42;
    public const int Tween = 43;
    public const int View = 44;
    public const int BattleCell = 45;
    public const int BattleEntity = 46;
    public const int BattleMovement = 47;
    public const int BattleObjectInfo = 48;
    public const int Character = 49;
    public const int CharacterStateMachine = 50;
    public const int CharacterStats = 51;
    public const int HeroBoostObject = 52;
    public const int LockedGameObject = 53;
    public const int Projectile = 54;
    public const int SagaCampaignChest = 55;
    public const int StatusTracking = 56;
    public const int Storable = 57;

    /// <summary>
    /// Equals the length of both arrays and is one past the highest index: 57 + 1 = 58.
    /// </summary>
    public const int TotalComponents = 58;

    /// <summary>
    /// Entry i is the name for index i; for example, componentNames[33] is "Position". A name is
    /// the type name with any trailing Component dropped.
    /// </summary>
    public static readonly string[] componentNames = {
        "BattleKnight",
        "Cloud",
        "CoinBag",
        "DirtyCloud",
        "DirtyObject",
        "DirtyTween",
        "DungeonBoss",
        "DungeonCampaign",
        "Dupe",
        "EntityIsHealed",
        "ExpansionPiece",
        "ExpeditionItem",
        "ExperienceValueItem",
        "Floating",
        "Footprint",
        "GameObject",
        "Gear",
        "GearHolder",
        "GemChest30Day",
        "Grid",
        "Harvestable",
        "Harvester",
        "HeroController",
        "HeroLevel",
        "HeroPedestal",
        "HeroQuestBuilding",
        "Hut",
        "Knight",
        "LootContainer",
        "Mission",
        "ObjectContainer",
        "PathFinder",
        "Phoenix",
        "Position",
        "QuestActor",
        "Quest",
        "Recipe",
        "RegionMember",
        "ShowUnselectSpeedUpHUD",
        "State",
        "TapSequenceAction",
        "TimedAction",
        "TimedChest",
        "Tween",
        "View",
        "BattleCell",
        "BattleEntity",
        "BattleMovement",
        "BattleObjectInfo",
        "Character",
        "CharacterStateMachine",
        "CharacterStats",
        "HeroBoostObject",
        "LockedGameObject",
        "Projectile",
        "SagaCampaignChest",
        "StatusTracking",
        "Storable"
    };

    /// <summary>
    /// Entry i is the type for index i; for example, componentTypes[Position] is PositionComponent.
    /// DungeonCampaign, LootContainer, QuestActor and ShowUnselectSpeedUpHUD have no Component
    /// suffix, so their names match their type names exactly.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(BattleKnightComponent),
        typeof(CloudComponent),
        typeof(CoinBagComponent),
        typeof(DirtyCloudComponent),
        typeof(DirtyObjectComponent),
        typeof(DirtyTweenComponent),
        typeof(DungeonBossComponent),
        typeof(DungeonCampaign),
        typeof(DupeComponent),
        typeof(EntityIsHealedComponent),
        typeof(ExpansionPieceComponent),
        typeof(ExpeditionItemComponent),
        typeof(ExperienceValueItemComponent),
        typeof(FloatingComponent),
        typeof(FootprintComponent),
        typeof(GameObjectComponent),
        typeof(GearComponent),
        typeof(GearHolderComponent),
        typeof(GemChest30DayComponent),
        typeof(GridComponent),
        typeof(HarvestableComponent),
        typeof(HarvesterComponent),
        typeof(HeroControllerComponent),
        typeof(HeroLevelComponent),
        typeof(HeroPedestalComponent),
        typeof(HeroQuestBuildingComponent),
        typeof(HutComponent),
        typeof(KnightComponent),
        typeof(LootContainer),
        typeof(MissionComponent),
        typeof(ObjectContainerComponent),
        typeof(PathFinderComponent),
        typeof(PhoenixComponent),
        typeof(PositionComponent),
        typeof(QuestActor),
        typeof(QuestComponent),
        typeof(RecipeComponent),
        typeof(RegionMemberComponent),
        typeof(ShowUnselectSpeedUpHUD),
        typeof(StateComponent),
        typeof(TapSequenceActionComponent),
        typeof(TimedActionComponent),
        typeof(TimedChestComponent),
        typeof(TweenComponent),
        typeof(ViewComponent),
        typeof(BattleCellComponent),
        typeof(BattleEntityComponent),
        typeof(BattleMovementComponent),
        typeof(BattleObjectInfoComponent),
        typeof(CharacterComponent),
        typeof(CharacterStateMachineComponent),
        typeof(CharacterStatsComponent),
        typeof(HeroBoostObjectComponent),
        typeof(LockedGameObjectComponent),
        typeof(ProjectileComponent),
        typeof(SagaCampaignChestComponent),
        typeof(StatusTrackingComponent),
        typeof(StorableComponent)
    };
}
