/*
 * Supplies shared Entitas matchers that pick out Game entities by component index, plus thin
 * wrappers over Matcher<GameEntity> for composite filters. Each single-component property builds
 * its matcher on first read from an index constant in GameComponentsLookup. It then attaches that
 * class's componentNames table so the matcher prints readable names, stores it in a private static
 * field and returns that same instance on every later read. The composite helpers take either raw
 * indices or these single-component matchers and pass them to Entitas, which merges them into one
 * sorted, duplicate-free index set. No call order is needed, because every property sets itself up
 * on its own.
 */
using Entitas;

/// <summary>
/// All members are static, so the class is used only through its name. Each cached field belongs to
/// the type, so at most one matcher per component exists for the whole run.
/// </summary>
public sealed class GameMatcher {

    /// <summary>
    /// Builds an all-of matcher from component indices: an entity matches only if it holds every
    /// listed component. Entitas drops duplicates and sorts the set, so AllOf(5, 2, 5) keeps {2, 5}
    /// and equals AllOf(2, 5). Unlike the cached properties, the result gets no componentNames, so
    /// its text form shows indices rather than names. A new matcher is created on every call.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameEntity> AllOf(params int[] indices) {
        return Matcher<GameEntity>.AllOf(indices);
    }

    /// <summary>
    /// Merges the single index of each given matcher into one all-of matcher and copies component
    /// names over from the inputs, so AllOf(Position, View) prints readable names. Entitas expects
    /// every input to hold exactly one index and throws otherwise. Pass the single-component
    /// properties of this class here, not an already combined matcher.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameEntity> AllOf(params Entitas.IMatcher<GameEntity>[] matchers) {
        return Matcher<GameEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Builds an any-of matcher from raw indices: an entity qualifies when it holds at least one
    /// listed component. Duplicates collapse as in AllOf, and no names are attached.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameEntity> AnyOf(params int[] indices) {
        return Matcher<GameEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Any-of counterpart of the matcher overload. AnyOf(Tween, DirtyTween) accepts an entity
    /// holding either component or both. The same one-index-per-input rule applies.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameEntity> AnyOf(params Entitas.IMatcher<GameEntity>[] matchers) {
        return Matcher<GameEntity>.AnyOf(matchers);
    }

    /// <summary>
    /// Cache behind BattleCell. It stays null until the first read and is not reassigned
    /// afterwards, so every reader shares one matcher and none should modify it.
    /// </summary>
    private static Entitas.IMatcher<GameEntity> _matcherBattleCell;

    /// <summary>
    /// Selects entities holding the BattleCell component. Entitas compares matchers by their index
    /// sets, so this instance equals any other all-of matcher over the same single index. A context
    /// asked for a group with either one returns the same group.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BattleCell {
        get {
            // A null field means the matcher has not been built yet. After the first read this
            // branch is skipped and the cached instance comes straight back, so repeated reads
            // allocate nothing.
            if (_matcherBattleCell == null) {
                // Matcher<GameEntity>.AllOf returns the IAllOfMatcher interface, but
                // componentNames is a field of the concrete Matcher class, so the result is cast
                // before the names can be set.
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.BattleCell);
                // Shares the whole names table, which is indexed the same way as the
                // GameComponentsLookup constants. The matcher looks up its own index in it when
                // turned into text, so the BattleCell matcher prints the BattleCell name instead
                // of a bare number.
                matcher.componentNames = GameComponentsLookup.componentNames;
                // The field is assigned only after the names are attached, so this branch stores a
                // finished matcher.
                _matcherBattleCell = matcher;
            }

            // Every read after the first returns this same reference, so comparing references
            // between reads succeeds.
            return _matcherBattleCell;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherBattleEntity;

    /// <summary>
    /// Selects entities holding BattleEntity. To narrow the filter, combine it:
    /// GameMatcher.AllOf(BattleEntity, BattleMovement) merges both single indices and matches only
    /// entities carrying both components.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BattleEntity {
        get {
            if (_matcherBattleEntity == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.BattleEntity);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBattleEntity = matcher;
            }

            return _matcherBattleEntity;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherBattleKnight;

    /// <summary>
    /// BattleKnight has a different index from Knight further down. An entity holding only Knight
    /// does not match here, while AnyOf(BattleKnight, Knight) accepts either one.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BattleKnight {
        get {
            if (_matcherBattleKnight == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.BattleKnight);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBattleKnight = matcher;
            }

            return _matcherBattleKnight;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherBattleMovement;

    /// <summary>
    /// The property is typed as plain IMatcher, which offers no NoneOf. To exclude a component, go
    /// through the helper, as in GameMatcher.AllOf(BattleMovement).NoneOf(Projectile), which keeps
    /// moving entities that lack Projectile.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BattleMovement {
        get {
            if (_matcherBattleMovement == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.BattleMovement);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBattleMovement = matcher;
            }

            return _matcherBattleMovement;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherBattleObjectInfo;

    public static Entitas.IMatcher<GameEntity> BattleObjectInfo {
        get {
            if (_matcherBattleObjectInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.BattleObjectInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBattleObjectInfo = matcher;
            }

            return _matcherBattleObjectInfo;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherCharacter;

    /// <summary>
    /// Argument order does not matter when combining. AllOf(CharacterStats, Character) and
    /// AllOf(Character, CharacterStats) sort to the same index set, compare equal and fetch the
    /// same group.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Character {
        get {
            if (_matcherCharacter == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Character);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCharacter = matcher;
            }

            return _matcherCharacter;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherCharacterStateMachine;

    /// <summary>
    /// Passing this matcher twice, as in AllOf(CharacterStateMachine, CharacterStateMachine),
    /// collapses to one index, so the result matches exactly what this property matches on its own.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CharacterStateMachine {
        get {
            if (_matcherCharacterStateMachine == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.CharacterStateMachine);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCharacterStateMachine = matcher;
            }

            return _matcherCharacterStateMachine;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherCharacterStats;

    public static Entitas.IMatcher<GameEntity> CharacterStats {
        get {
            if (_matcherCharacterStats == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.CharacterStats);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCharacterStats = matcher;
            }

            return _matcherCharacterStats;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherCloud;

    /// <summary>
    /// AllOf(Cloud).NoneOf(DirtyCloud) keeps entities holding Cloud but lacking DirtyCloud. The
    /// NoneOf part only removes entities from the result and never adds any.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Cloud {
        get {
            if (_matcherCloud == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Cloud);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCloud = matcher;
            }

            return _matcherCloud;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherCoinBag;

    /// <summary>
    /// Calling Matches with a single entity checks it against this one index directly, which
    /// answers whether that entity holds CoinBag without building a group.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CoinBag {
        get {
            if (_matcherCoinBag == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.CoinBag);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCoinBag = matcher;
            }

            return _matcherCoinBag;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherDirtyCloud;

    public static Entitas.IMatcher<GameEntity> DirtyCloud {
        get {
            if (_matcherDirtyCloud == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DirtyCloud);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDirtyCloud = matcher;
            }

            return _matcherDirtyCloud;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherDirtyObject;

    /// <summary>
    /// AnyOf(DirtyObject, DirtyCloud, DirtyTween) accepts an entity holding any one of the three.
    /// The all-of helper with the same inputs requires all three at once.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> DirtyObject {
        get {
            if (_matcherDirtyObject == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DirtyObject);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDirtyObject = matcher;
            }

            return _matcherDirtyObject;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherDirtyTween;

    public static Entitas.IMatcher<GameEntity> DirtyTween {
        get {
            if (_matcherDirtyTween == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DirtyTween);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDirtyTween = matcher;
            }

            return _matcherDirtyTween;
        }
    }

    /// <summary>
    /// Wrapping this property alone in the helper, as AllOf(DungeonBoss), yields a new matcher
    /// object that still equals this one, because both hold the same single index.
    /// </summary>
    private static Entitas.IMatcher<GameEntity> _matcherDungeonBoss;

    public static Entitas.IMatcher<GameEntity> DungeonBoss {
        get {
            if (_matcherDungeonBoss == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DungeonBoss);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDungeonBoss = matcher;
            }

            return _matcherDungeonBoss;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherDungeonCampaign;

    public static Entitas.IMatcher<GameEntity> DungeonCampaign {
        get {
            if (_matcherDungeonCampaign == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DungeonCampaign);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDungeonCampaign = matcher;
            }

            return _matcherDungeonCampaign;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherDupe;

    /// <summary>
    /// The matcher only describes a filter and stores no entities. Keeping it cached for the whole
    /// run holds just its index array and a reference to the shared names table.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Dupe {
        get {
            if (_matcherDupe == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Dupe);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDupe = matcher;
            }

            return _matcherDupe;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherEntityIsHealed;

    public static Entitas.IMatcher<GameEntity> EntityIsHealed {
        get {
            if (_matcherEntityIsHealed == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.EntityIsHealed);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherEntityIsHealed = matcher;
            }

            return _matcherEntityIsHealed;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherExpansionPiece;

    public static Entitas.IMatcher<GameEntity> ExpansionPiece {
        get {
            if (_matcherExpansionPiece == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ExpansionPiece);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherExpansionPiece = matcher;
            }

            return _matcherExpansionPiece;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherExpeditionItem;

    public static Entitas.IMatcher<GameEntity> ExpeditionItem {
        get {
            if (_matcherExpeditionItem == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ExpeditionItem);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherExpeditionItem = matcher;
            }

            return _matcherExpeditionItem;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherExperienceValueItem;

    /// <summary>
    /// Matching uses only the index. componentNames affects only the text form, so the filter
    /// result is the same whether or not names are attached.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ExperienceValueItem {
        get {
            if (_matcherExperienceValueItem == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ExperienceValueItem);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherExperienceValueItem = matcher;
            }

            return _matcherExperienceValueItem;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherFloating;

    public static Entitas.IMatcher<GameEntity> Floating {
        get {
            if (_matcherFloating == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Floating);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFloating = matcher;
            }

            return _matcherFloating;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherFootprint;

    public static Entitas.IMatcher<GameEntity> Footprint {
        get {
            if (_matcherFootprint == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Footprint);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFootprint = matcher;
            }

            return _matcherFootprint;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherGameObject;

    public static Entitas.IMatcher<GameEntity> GameObject {
        get {
            if (_matcherGameObject == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.GameObject);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameObject = matcher;
            }

            return _matcherGameObject;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherGear;

    public static Entitas.IMatcher<GameEntity> Gear {
        get {
            if (_matcherGear == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Gear);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGear = matcher;
            }

            return _matcherGear;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherGearHolder;

    public static Entitas.IMatcher<GameEntity> GearHolder {
        get {
            if (_matcherGearHolder == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.GearHolder);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGearHolder = matcher;
            }

            return _matcherGearHolder;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherGemChest30Day;

    /// <summary>
    /// The matcher is created on the first read, not when the type loads, so code that never reads
    /// this property never allocates it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GemChest30Day {
        get {
            if (_matcherGemChest30Day == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.GemChest30Day);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGemChest30Day = matcher;
            }

            return _matcherGemChest30Day;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherGrid;

    public static Entitas.IMatcher<GameEntity> Grid {
        get {
            if (_matcherGrid == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Grid);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGrid = matcher;
            }

            return _matcherGrid;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherHarvestable;

    public static Entitas.IMatcher<GameEntity> Harvestable {
        get {
            if (_matcherHarvestable == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Harvestable);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHarvestable = matcher;
            }

            return _matcherHarvestable;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherHarvester;

    /// <summary>
    /// Harvester and Harvestable are separate indices. AllOf(Harvester, Harvestable) matches only
    /// entities holding both, and the group is empty when no entity carries the pair.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Harvester {
        get {
            if (_matcherHarvester == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Harvester);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHarvester = matcher;
            }

            return _matcherHarvester;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherHeroBoostObject;

    public static Entitas.IMatcher<GameEntity> HeroBoostObject {
        get {
            if (_matcherHeroBoostObject == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.HeroBoostObject);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHeroBoostObject = matcher;
            }

            return _matcherHeroBoostObject;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherHeroController;

    /// <summary>
    /// Every cached property here is an all-of over one index. A hero filter over several
    /// components, such as AllOf(HeroController, HeroLevel), goes through the helper, which creates
    /// a new matcher on each call, so store that result rather than rebuilding it repeatedly.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> HeroController {
        get {
            if (_matcherHeroController == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.HeroController);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHeroController = matcher;
            }

            return _matcherHeroController;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherHeroLevel;

    public static Entitas.IMatcher<GameEntity> HeroLevel {
        get {
            if (_matcherHeroLevel == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.HeroLevel);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHeroLevel = matcher;
            }

            return _matcherHeroLevel;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherHeroPedestal;

    public static Entitas.IMatcher<GameEntity> HeroPedestal {
        get {
            if (_matcherHeroPedestal == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.HeroPedestal);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHeroPedestal = matcher;
            }

            return _matcherHeroPedestal;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherHeroQuestBuilding;

    public static Entitas.IMatcher<GameEntity> HeroQuestBuilding {
        get {
            if (_matcherHeroQuestBuilding == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.HeroQuestBuilding);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHeroQuestBuilding = matcher;
            }

            return _matcherHeroQuestBuilding;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherHut;

    public static Entitas.IMatcher<GameEntity> Hut {
        get {
            if (_matcherHut == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Hut);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHut = matcher;
            }

            return _matcherHut;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherKnight;

    public static Entitas.IMatcher<GameEntity> Knight {
        get {
            if (_matcherKnight == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Knight);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherKnight = matcher;
            }

            return _matcherKnight;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherLockedGameObject;

    /// <summary>
    /// Used in NoneOf, as in GameMatcher.AllOf(GameObject).NoneOf(LockedGameObject), it removes
    /// entities holding LockedGameObject from a GameObject filter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> LockedGameObject {
        get {
            if (_matcherLockedGameObject == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.LockedGameObject);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLockedGameObject = matcher;
            }

            return _matcherLockedGameObject;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherLootContainer;

    public static Entitas.IMatcher<GameEntity> LootContainer {
        get {
            if (_matcherLootContainer == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.LootContainer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLootContainer = matcher;
            }

            return _matcherLootContainer;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherMission;

    public static Entitas.IMatcher<GameEntity> Mission {
        get {
            if (_matcherMission == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Mission);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMission = matcher;
            }

            return _matcherMission;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherObjectContainer;

    public static Entitas.IMatcher<GameEntity> ObjectContainer {
        get {
            if (_matcherObjectContainer == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ObjectContainer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherObjectContainer = matcher;
            }

            return _matcherObjectContainer;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherPathFinder;

    /// <summary>
    /// With AllOf(PathFinder, Position), an entity enters or leaves the resulting group as either
    /// component is added or removed, because Entitas updates group membership on component
    /// changes.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PathFinder {
        get {
            if (_matcherPathFinder == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.PathFinder);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPathFinder = matcher;
            }

            return _matcherPathFinder;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherPhoenix;

    public static Entitas.IMatcher<GameEntity> Phoenix {
        get {
            if (_matcherPhoenix == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Phoenix);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPhoenix = matcher;
            }

            return _matcherPhoenix;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherPosition;

    /// <summary>
    /// This matcher and a fresh AllOf(GameComponentsLookup.Position) are different objects but
    /// equal by index set, so only a reference comparison tells them apart.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Position);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherProjectile;

    public static Entitas.IMatcher<GameEntity> Projectile {
        get {
            if (_matcherProjectile == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Projectile);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherProjectile = matcher;
            }

            return _matcherProjectile;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherQuestActor;

    public static Entitas.IMatcher<GameEntity> QuestActor {
        get {
            if (_matcherQuestActor == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.QuestActor);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherQuestActor = matcher;
            }

            return _matcherQuestActor;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherQuest;

    /// <summary>
    /// A context where no entity holds Quest still accepts this matcher. The group it yields has no
    /// entities until a Quest component is added somewhere.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Quest {
        get {
            if (_matcherQuest == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Quest);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherQuest = matcher;
            }

            return _matcherQuest;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherRecipe;

    public static Entitas.IMatcher<GameEntity> Recipe {
        get {
            if (_matcherRecipe == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Recipe);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRecipe = matcher;
            }

            return _matcherRecipe;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherRegionMember;

    public static Entitas.IMatcher<GameEntity> RegionMember {
        get {
            if (_matcherRegionMember == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.RegionMember);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRegionMember = matcher;
            }

            return _matcherRegionMember;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherSagaCampaignChest;

    /// <summary>
    /// AnyOf(SagaCampaignChest, TimedChest, GemChest30Day) gathers entities holding any of these
    /// three components into one filter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SagaCampaignChest {
        get {
            if (_matcherSagaCampaignChest == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.SagaCampaignChest);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSagaCampaignChest = matcher;
            }

            return _matcherSagaCampaignChest;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherShowUnselectSpeedUpHUD;

    public static Entitas.IMatcher<GameEntity> ShowUnselectSpeedUpHUD {
        get {
            if (_matcherShowUnselectSpeedUpHUD == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ShowUnselectSpeedUpHUD);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherShowUnselectSpeedUpHUD = matcher;
            }

            return _matcherShowUnselectSpeedUpHUD;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherState;

    /// <summary>
    /// Reading this property never touches the other caches. Each field is filled only by its own
    /// getter, so the order in which properties are first read does not matter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> State {
        get {
            if (_matcherState == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.State);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherState = matcher;
            }

            return _matcherState;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherStatusTracking;

    public static Entitas.IMatcher<GameEntity> StatusTracking {
        get {
            if (_matcherStatusTracking == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.StatusTracking);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStatusTracking = matcher;
            }

            return _matcherStatusTracking;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherStorable;

    public static Entitas.IMatcher<GameEntity> Storable {
        get {
            if (_matcherStorable == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Storable);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStorable = matcher;
            }

            return _matcherStorable;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherTapSequenceAction;

    public static Entitas.IMatcher<GameEntity> TapSequenceAction {
        get {
            if (_matcherTapSequenceAction == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.TapSequenceAction);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTapSequenceAction = matcher;
            }

            return _matcherTapSequenceAction;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherTimedAction;

    public static Entitas.IMatcher<GameEntity> TimedAction {
        get {
            if (_matcherTimedAction == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.TimedAction);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTimedAction = matcher;
            }

            return _matcherTimedAction;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherTimedChest;

    public static Entitas.IMatcher<GameEntity> TimedChest {
        get {
            if (_matcherTimedChest == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.TimedChest);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTimedChest = matcher;
            }

            return _matcherTimedChest;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherTween;

    /// <summary>
    /// Combined as AllOf(Tween).AnyOf(DirtyTween, View), an entity must hold Tween and at least one
    /// of the other two.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Tween {
        get {
            if (_matcherTween == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Tween);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTween = matcher;
            }

            return _matcherTween;
        }
    }

    private static Entitas.IMatcher<GameEntity> _matcherView;

    /// <summary>
    /// Last of the single-component matchers. Like the others, its field is set on the first read
    /// and then returned unchanged for the rest of the run.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> View {
        get {
            if (_matcherView == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.View);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherView = matcher;
            }

            return _matcherView;
        }
    }
}
