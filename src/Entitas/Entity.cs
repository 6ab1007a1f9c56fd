/*
 * Stores an entity's components in a fixed array indexed by component number. It exposes typed
 * Add, Replace, Remove and Is accessors over that array, plus helpers that move, orient and
 * animate the entity's Unity view. Every typed accessor funnels into AddComponent,
 * ReplaceComponent or RemoveComponent: these check that the entity is enabled, update the slot,
 * clear cached views of the array and raise OnComponentAdded, OnComponentReplaced or
 * OnComponentRemoved. Component instances are recycled through per-index stacks that other
 * entities may share: CreateComponent pops a used instance or builds a new one, and every replaced
 * or removed instance is pushed back. Owners retain and release the entity, and the last release
 * raises OnEntityReleased; destroy disables the entity, strips its components and drops the change
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Battle;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.States;
using Game.Scripts.Components;
using BrataRen.MergeKingdom.Components;

namespace Entitas
{
    /// <summary>
    /// Slot i of the component array holds the component with index i, or null when that component
    /// is absent. Every typed accessor below hard-codes its own index, and that index must stay
    /// below totalComponents or the array access throws IndexOutOfRangeException.
    /// </summary>
    public class Entity
    {
        /// <summary>
        /// Raised by AddComponent only after the component is stored, so a handler that reads the
        /// entity already sees it. It is also raised when ReplaceComponent fills an empty slot.
        /// </summary>
        public event EntityChanged OnComponentAdded;
        /// <summary>
        /// Raised after the slot has been cleared, with the removed instance as argument. That
        /// instance is pushed to its pool only after the handlers return, so they can still read
        /// its fields.
        /// </summary>
        public event EntityChanged OnComponentRemoved;
        /// <summary>
        /// Raised with the old and new instance when an occupied slot gets a non-null replacement.
        /// It is also raised when the same instance is stored again; then both arguments are equal
        /// and nothing is pooled.
        /// </summary>
        public event ComponentReplaced OnComponentReplaced;
        /// <summary>
        /// Raised by Release only when the owner set becomes empty. destroy leaves this event
        /// attached; removeAllOnEntityReleasedHandlers clears it separately.
        /// </summary>
        public event EntityReleased OnEntityReleased;

        /// <summary>
        /// One shared instance per flag component. Each isX setter adds this same object to every
        /// entity that sets the flag, so only whether the slot is filled carries meaning.
        /// </summary>
        private static readonly DirtyCloudComponent dirtyCloudComponent = new DirtyCloudComponent();
        private static readonly DirtyObjectComponent dirtyObjectComponent = new DirtyObjectComponent();
        private static readonly DirtyTweenComponent dirtyTweenComponent = new DirtyTweenComponent();
        private static readonly DungeonBossComponent dungeonBossComponent = new DungeonBossComponent();
        private static readonly DungeonCampaign dungeonCampaignComponent = new DungeonCampaign();
        private static readonly EntityIsHealedComponent entityIsHealedComponent = new EntityIsHealedComponent();
        private static readonly ExpansionPieceComponent expansionPieceComponent = new ExpansionPieceComponent();
        private static readonly HeroQuestBuildingComponent heroQuestBuildingComponent = new HeroQuestBuildingComponent();
        private static readonly ShowUnselectSpeedUpHUD showUnselectSpeedUpHUDComponent = new ShowUnselectSpeedUpHUD();
        private static readonly TimedChestComponent timedChestComponent = new TimedChestComponent();
        /// <summary>
        /// Set of retaining owners: its count is retainCount, and ToString prints it. Because it is
        /// a HashSet, one owner can hold at most one retain at a time.
        /// </summary>
        public readonly HashSet<object> owners = new HashSet<object>();
        /// <summary>
        /// Exposed through creationIndex and printed by ToString; nothing in this class assigns it.
        /// </summary>
        internal int _creationIndex;
        /// <summary>
        /// Cleared by destroy. While it is false, AddComponent, RemoveComponent and
        /// ReplaceComponent throw EntityIsNotEnabledException, but RemoveAllComponents does not
        /// check it.
        /// </summary>
        internal bool _isEnabled = true;
        private readonly int _totalComponents;
        /// <summary>
        /// Fixed-length slot array. A null entry means the component is absent, and that null test
        /// is all HasComponent does.
        /// </summary>
        private readonly IComponent[] _components;

        /// <summary>
        /// Per-index stacks of spare component instances. The array is kept by reference, so every
        /// entity built with the same array draws from and returns to the same stacks. Null entries
        /// are filled lazily by GetComponentPool.
        /// </summary>
        private readonly Stack<IComponent>[] _componentPools;
        private readonly PoolMetaData _poolMetaData;
        /// <summary>
        /// Lazily built data derived from _components. Each field is reset to null when a change
        /// could make it stale and is rebuilt on the next GetComponents, GetComponentIndices or
        /// ToString call.
        /// </summary>
        private IComponent[] _componentsCache;
        private int[] _componentIndicesCache;
        private String _toStringCache;

        /// <summary>
        /// totalComponents fixes the slot count and so the valid index range, 0 to totalComponents
        /// - 1. componentPools needs at least that many entries, because GetComponentPool indexes
        /// it with the same component index.
        /// </summary>
        public Entity(int totalComponents, Stack<IComponent>[] componentPools, PoolMetaData poolMetaData = null)
        {
            _totalComponents = totalComponents;
            // All slots start null, so a new entity has no components until something adds them.
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;

            if (poolMetaData != null)
            {
                _poolMetaData = poolMetaData;
            }
            else
            {
                // When no poolMetaData is available, a default meta data gets generated.
                String[] indexToString = new string[totalComponents];
                // The default names are the indices themselves, so without metadata an error about
                // slot 27 names component '27'.
                for (var i = 0; i < indexToString.Length; i++)
                {
                    indexToString[i] = i.ToString();
                }
                _poolMetaData = new PoolMetaData("No Pool", indexToString, null);
            }
        }

        // Tweening
        public void MoveToPosition(Vector3 end, float duration, Easing.Functions easeType, Action onComplete = null)
        {
            // Does nothing unless both tween and view exist, because the start point is read from
            // the view's transform and the motion is handed to the tween component.
            if (!hasTween || !hasView)
                return;
            // The flag setter adds the shared DirtyTween instance only if it is absent, so
            // repeated moves do not throw.
            isDirtyTween = true;
            // Starts from the view's current position rather than from the position component, so
            // a move begun mid-flight starts where the view is drawn.
            tween.TweenToPosition(GetPosition(), end, duration, easeType, onComplete);
        }

        /// <summary>
        /// Needs both a view and a position component: transform is null without a view, and the
        /// position getter throws when slot 33 is empty.
        /// </summary>
        public void SetPosition(Vector3 position)
        {
            transform.position = position;
            // Writes into the existing PositionComponent instead of calling ReplacePosition, so
            // this change raises no OnComponentReplaced event.
            this.position.position = position;
        }

        public Vector3 GetPosition()
        {
            // Reads the view's transform, not the position component. Without a view, transform is
            // null and this throws NullReferenceException.
            return transform.position;
        }

        public Transform transform
        {
            // Returns null rather than throwing when the entity has no view, so callers can test
            // the result.
            get { return hasView ? viewObject.transform : null; }
        }

        public GameObject viewObject
        {
            // Null when there is no view; otherwise the GameObject stored in the view component.
            get { return hasView ? view.view : null; }
        }

        /// <summary>
        /// Zeroes only z and keeps x and y: a view at (4, 2, -1) ends at (4, 2, 0). Without a view
        /// it does nothing.
        /// </summary>
        public void FlatZCoordinate()
        {
            if (transform != null)
            {
                Vector3 position = transform.position;
                position.z = 0;
                transform.position = position;
            }
        }

        // Map Functions

        public Cell cell
        {
            // Null when the entity has no grid component, unlike the typed component getters,
            // which throw.
            get { return hasGrid ? grid.cell : null; }
        }

        /// <summary>
        /// row and col both read through cell, so on an entity without a grid they throw
        /// NullReferenceException.
        /// </summary>
        public int row { get { return cell.row; } }
        public int col { get { return cell.column; } }

        // Battle Functions

        public void TweenToTarget(WorldController worldController, Vector3 offset)
        {
            // Flattening first means any z the view had does not add to the distance measured
            // below.
            FlatZCoordinate();
            // The distance is measured to the cell's world position without the offset, so the
            // offset never changes the duration.
            float distance = Vector3.Distance(GetPosition(), worldController.GetWorldPosOfCell(pathFinder.targetCell));
            // A knight walks at its own moveSpeed, any other entity at 1; the method needs a path
            // finder and a view.
            float moveSpeed = hasKnight ? knight.moveSpeed : 1f;

            // Duration is distance over speed: a cell 6 units away at speed 2 gives 3. A moveSpeed
            // of 0 gives positive infinity, or NaN when the distance is also 0.
            float duration = distance / moveSpeed;
            // The offset target is stored in the path finder so that HasReachedDestination can
            // compare against it later.
            pathFinder.targetPos = worldController.GetWorldPosOfCell(pathFinder.targetCell);
            pathFinder.targetPos += offset;
            // MoveToPosition returns early without a tween or a view; the activation on the next
            // line still requires a view.
            MoveToPosition(pathFinder.targetPos, duration, Easing.Functions.Linear);

            // The view is activated before the walk flag is set, so the walk starts visible.
            viewObject.SetActive(true);
            Animate("walk", true);
        }

        public void Animate(string animationBool, bool state)
        {
            // Looks the Animator up on every call. A view without an Animator is skipped silently,
            // but a missing view throws because viewObject is null.
            Animator anim = viewObject.GetComponent<Animator>();
            if (anim != null)
                anim.SetBool(animationBool, state);
        }

        public void StopTween()
        {
            // Copies the view's current position into the position component so both agree at the
            // stop point. The tween component itself is left as it is.
            SetPosition(GetPosition());
            // Clears both the walking and the harvesting animator flags, so stopping works
            // whichever of the two was running.
            Animate("walk", false);
            Animate("harvest", false);
        }

        public bool HasReachedDestination(Vector3 offset = default(Vector3))
        {
            // Compares against the stored target plus an extra offset. With target (3, 2, 0),
            // offset (0, 0.5, 0) and the view at (3, 2.5, 0), the difference is zero and the
            // method returns true.
            Vector3 diff = pathFinder.targetPos + offset - GetPosition();
            float sqrMagnitude = diff.sqrMagnitude;
            // Mathf.Epsilon is the smallest positive float, so this is in effect an exact match: a
            // gap of 0.001 gives a squared length of 0.000001 and returns false.
            if (sqrMagnitude <= Mathf.Epsilon)
            {
                return true;
            }
            return false;
        }

        public void UpdateOrientation()
        {
            // The direction comes from the tween's target x compared with the view's current x.
            // Equal x values count as not going right.
            bool goRight = (tween.targetPosition.x - GetPosition().x) > 0;

            Vector3 scale = transform.localScale;
            // Keeps the scale's magnitude and sets only its sign. A scale.x of -1.5 becomes 1.5
            // when the target is to the right, and stays -1.5 when the target is to the left or
            // level.
            scale.x = Mathf.Abs(scale.x) * (goRight ? 1 : -1);
            transform.localScale = scale;
        }
        /// <summary>
        /// Typed getters cast the slot's content and throw through GetComponent when the slot is
        /// empty, so guard them with the matching has property.
        /// </summary>
        public BattleKnightComponent battleKnight { get { return (BattleKnightComponent)GetComponent(GameComponentsLookup.BattleKnight); } }

        public bool hasBattleKnight { get { return HasComponent(GameComponentsLookup.BattleKnight); } }

        /// <summary>
        /// Every Add method pops a pooled instance for its index, or builds one, and then assigns
        /// every field. It must assign all of them because a pooled instance still carries its
        /// earlier values.
        /// </summary>
        public Entity AddBattleKnight(System.String newHomeObjectId, System.Int64 newHutUniqueId, Entity newTarget, System.Single newMoveSpeed)
        {
            var component = CreateComponent<BattleKnightComponent>(GameComponentsLookup.BattleKnight);
            component.homeObjectId = newHomeObjectId;
            component.hutUniqueId = newHutUniqueId;
            component.target = newTarget;
            component.moveSpeed = newMoveSpeed;
            // AddComponent throws if the slot is already filled; on success it returns this, so
            // Add calls can be chained.
            return AddComponent(GameComponentsLookup.BattleKnight, component);
        }

        /// <summary>
        /// Every Replace method builds an instance the same way and hands it to ReplaceComponent.
        /// That call fills the slot if it is empty; otherwise it swaps the instance in and pushes
        /// the old one back to the pool.
        /// </summary>
        public Entity ReplaceBattleKnight(System.String newHomeObjectId, System.Int64 newHutUniqueId, Entity newTarget, System.Single newMoveSpeed)
        {
            var component = CreateComponent<BattleKnightComponent>(GameComponentsLookup.BattleKnight);
            component.homeObjectId = newHomeObjectId;
            component.hutUniqueId = newHutUniqueId;
            component.target = newTarget;
            component.moveSpeed = newMoveSpeed;
            // Because the old instance goes back to the pool, a reference to it kept elsewhere may
            // later point at a component reused by another Add or Replace.
            ReplaceComponent(GameComponentsLookup.BattleKnight, component);
            return this;
        }

        /// <summary>
        /// Throws EntityDoesNotHaveComponentException if there is no battle knight. The removed
        /// instance is pushed to the pool for index 0.
        /// </summary>
        public Entity RemoveBattleKnight()
        {
            return RemoveComponent(GameComponentsLookup.BattleKnight);
        }
        /// <summary>
        /// A flag property: true means the shared instance is stored in its slot, here index 3.
        /// </summary>
        public bool isDirtyCloud
        {
            get { return HasComponent(GameComponentsLookup.DirtyCloud); }
            set
            {
                // Acting only on a change avoids AddComponent throwing on a flag that is already
                // present and RemoveComponent throwing on one that is absent. Setting the same
                // value twice is therefore a no-op that raises no events.
                if (value != isDirtyCloud)
                {
                    if (value)
                    {
                        // Adds the one shared static instance rather than a pooled one.
                        AddComponent(GameComponentsLookup.DirtyCloud, dirtyCloudComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.DirtyCloud);
                    }
                }
            }
        }

        /// <summary>
        /// Fluent form of the setter. It returns this so calls chain, as in
        /// e.IsDirtyCloud(true).IsDirtyObject(false).
        /// </summary>
        public Entity IsDirtyCloud(bool value)
        {
            isDirtyCloud = value;
            return this;
        }
        /// <summary>
        /// Same flag pattern as isDirtyCloud, on slot 4.
        /// </summary>
        public bool isDirtyObject
        {
            get { return HasComponent(GameComponentsLookup.DirtyObject); }
            set
            {
                if (value != isDirtyObject)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.DirtyObject, dirtyObjectComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.DirtyObject);
                    }
                }
            }
        }

        public Entity IsDirtyObject(bool value)
        {
            isDirtyObject = value;
            return this;
        }
        /// <summary>
        /// Flag on slot 5; MoveToPosition sets it each time it starts a move.
        /// </summary>
        public bool isDirtyTween
        {
            get { return HasComponent(GameComponentsLookup.DirtyTween); }
            set
            {
                if (value != isDirtyTween)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.DirtyTween, dirtyTweenComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.DirtyTween);
                    }
                }
            }
        }

        public Entity IsDirtyTween(bool value)
        {
            isDirtyTween = value;
            return this;
        }
        /// <summary>
        /// Flag on slot 6, using the shared static instance.
        /// </summary>
        public bool isDungeonBoss
        {
            get { return HasComponent(GameComponentsLookup.DungeonBoss); }
            set
            {
                if (value != isDungeonBoss)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.DungeonBoss, dungeonBossComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.DungeonBoss);
                    }
                }
            }
        }

        public Entity IsDungeonBoss(bool value)
        {
            isDungeonBoss = value;
            return this;
        }
        /// <summary>
        /// Flag on slot 7; it stores the shared DungeonCampaign instance.
        /// </summary>
        public bool isDungeonCampaign
        {
            get { return HasComponent(GameComponentsLookup.DungeonCampaign); }
            set
            {
                if (value != isDungeonCampaign)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.DungeonCampaign, dungeonCampaignComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.DungeonCampaign);
                    }
                }
            }
        }

        public Entity IsDungeonCampaign(bool value)
        {
            isDungeonCampaign = value;
            return this;
        }
        /// <summary>
        /// Flag on slot 9.
        /// </summary>
        public bool isEntityIsHealed
        {
            get { return HasComponent(GameComponentsLookup.EntityIsHealed); }
            set
            {
                if (value != isEntityIsHealed)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.EntityIsHealed, entityIsHealedComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.EntityIsHealed);
                    }
                }
            }
        }

        public Entity IsEntityIsHealed(bool value)
        {
            isEntityIsHealed = value;
            return this;
        }
        /// <summary>
        /// Flag on slot 25, outside the numeric run of its neighbours; only the hard-coded index
        /// ties it to its slot.
        /// </summary>
        public bool isHeroQuestBuilding
        {
            get { return HasComponent(GameComponentsLookup.HeroQuestBuilding); }
            set
            {
                if (value != isHeroQuestBuilding)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.HeroQuestBuilding, heroQuestBuildingComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.HeroQuestBuilding);
                    }
                }
            }
        }

        public Entity IsHeroQuestBuilding(bool value)
        {
            isHeroQuestBuilding = value;
            return this;
        }
        /// <summary>
        /// Position component on slot 33. SetPosition edits its field in place and raises no event,
        /// while ReplacePosition swaps in another instance and raises OnComponentReplaced.
        /// </summary>
        public PositionComponent position { get { return (PositionComponent)GetComponent(GameComponentsLookup.Position); } }

        public bool hasPosition { get { return HasComponent(GameComponentsLookup.Position); } }

        public Entity AddPosition(UnityEngine.Vector3 newPosition)
        {
            var component = CreateComponent<PositionComponent>(GameComponentsLookup.Position);
            component.position = newPosition;
            return AddComponent(GameComponentsLookup.Position, component);
        }

        public Entity ReplacePosition(UnityEngine.Vector3 newPosition)
        {
            var component = CreateComponent<PositionComponent>(GameComponentsLookup.Position);
            component.position = newPosition;
            ReplaceComponent(GameComponentsLookup.Position, component);
            return this;
        }

        public Entity RemovePosition()
        {
            return RemoveComponent(GameComponentsLookup.Position);
        }
        /// <summary>
        /// Flag on slot 42.
        /// </summary>
        public bool isTimedChest
        {
            get { return HasComponent(GameComponentsLookup.TimedChest); }
            set
            {
                if (value != isTimedChest)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.TimedChest, timedChestComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.TimedChest);
                    }
                }
            }
        }

        public Entity IsTimedChest(bool value)
        {
            isTimedChest = value;
            return this;
        }
        /// <summary>
        /// Cloud component on slot 1. Its row and column are stored as given, separately from
        /// coveredCell.
        /// </summary>
        public CloudComponent cloud { get { return (CloudComponent)GetComponent(GameComponentsLookup.Cloud); } }

        public bool hasCloud { get { return HasComponent(GameComponentsLookup.Cloud); } }

        public Entity AddCloud(System.Int32 newCastleLevel, System.Int32 newRow, System.Int32 newCol, System.Boolean newIsVisible, Cell newCoveredCell)
        {
            var component = CreateComponent<CloudComponent>(GameComponentsLookup.Cloud);
            component.castleLevel = newCastleLevel;
            component.row = newRow;
            component.col = newCol;
            component.isVisible = newIsVisible;
            component.coveredCell = newCoveredCell;
            return AddComponent(GameComponentsLookup.Cloud, component);
        }

        public Entity ReplaceCloud(System.Int32 newCastleLevel, System.Int32 newRow, System.Int32 newCol, System.Boolean newIsVisible, Cell newCoveredCell)
        {
            var component = CreateComponent<CloudComponent>(GameComponentsLookup.Cloud);
            component.castleLevel = newCastleLevel;
            component.row = newRow;
            component.col = newCol;
            component.isVisible = newIsVisible;
            component.coveredCell = newCoveredCell;
            ReplaceComponent(GameComponentsLookup.Cloud, component);
            return this;
        }

        public Entity RemoveCloud()
        {
            return RemoveComponent(GameComponentsLookup.Cloud);
        }
        /// <summary>
        /// Coin bag component on slot 2, holding its amount as a double.
        /// </summary>
        public CoinBagComponent coinBag { get { return (CoinBagComponent)GetComponent(GameComponentsLookup.CoinBag); } }

        public bool hasCoinBag { get { return HasComponent(GameComponentsLookup.CoinBag); } }

        public Entity AddCoinBag(System.Double newHeldAmount)
        {
            var component = CreateComponent<CoinBagComponent>(GameComponentsLookup.CoinBag);
            component.heldAmount = newHeldAmount;
            return AddComponent(GameComponentsLookup.CoinBag, component);
        }

        public Entity ReplaceCoinBag(System.Double newHeldAmount)
        {
            var component = CreateComponent<CoinBagComponent>(GameComponentsLookup.CoinBag);
            component.heldAmount = newHeldAmount;
            ReplaceComponent(GameComponentsLookup.CoinBag, component);
            return this;
        }

        public Entity RemoveCoinBag()
        {
            return RemoveComponent(GameComponentsLookup.CoinBag);
        }
        /// <summary>
        /// Dupe component on slot 8.
        /// </summary>
        public DupeComponent dupe { get { return (DupeComponent)GetComponent(GameComponentsLookup.Dupe); } }

        public bool hasDupe { get { return HasComponent(GameComponentsLookup.Dupe); } }

        public Entity AddDupe(System.String newDupedObjectId, System.Int32 newDupePrice)
        {
            var component = CreateComponent<DupeComponent>(GameComponentsLookup.Dupe);
            component.dupedObjectId = newDupedObjectId;
            component.dupePrice = newDupePrice;
            return AddComponent(GameComponentsLookup.Dupe, component);
        }

        public Entity ReplaceDupe(System.String newDupedObjectId, System.Int32 newDupePrice)
        {
            var component = CreateComponent<DupeComponent>(GameComponentsLookup.Dupe);
            component.dupedObjectId = newDupedObjectId;
            component.dupePrice = newDupePrice;
            ReplaceComponent(GameComponentsLookup.Dupe, component);
            return this;
        }

        public Entity RemoveDupe()
        {
            return RemoveComponent(GameComponentsLookup.Dupe);
        }
        /// <summary>
        /// Flag on slot 10.
        /// </summary>
        public bool isExpansionPiece
        {
            get { return HasComponent(GameComponentsLookup.ExpansionPiece); }
            set
            {
                if (value != isExpansionPiece)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.ExpansionPiece, expansionPieceComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.ExpansionPiece);
                    }
                }
            }
        }

        public Entity IsExpansionPiece(bool value)
        {
            isExpansionPiece = value;
            return this;
        }
        /// <summary>
        /// Floating component on slot 13.
        /// </summary>
        public FloatingComponent floating { get { return (FloatingComponent)GetComponent(GameComponentsLookup.Floating); } }

        public bool hasFloating { get { return HasComponent(GameComponentsLookup.Floating); } }

        public Entity AddFloating(System.Single newMoveSpeed, System.Single newLifeTime, System.Boolean newCanTap)
        {
            var component = CreateComponent<FloatingComponent>(GameComponentsLookup.Floating);
            component.moveSpeed = newMoveSpeed;
            component.lifeTime = newLifeTime;
            component.canTap = newCanTap;
            return AddComponent(GameComponentsLookup.Floating, component);
        }

        public Entity ReplaceFloating(System.Single newMoveSpeed, System.Single newLifeTime, System.Boolean newCanTap)
        {
            var component = CreateComponent<FloatingComponent>(GameComponentsLookup.Floating);
            component.moveSpeed = newMoveSpeed;
            component.lifeTime = newLifeTime;
            component.canTap = newCanTap;
            ReplaceComponent(GameComponentsLookup.Floating, component);
            return this;
        }

        public Entity RemoveFloating()
        {
            return RemoveComponent(GameComponentsLookup.Floating);
        }
        /// <summary>
        /// Footprint component on slot 14. The currOverride entity is stored by reference, not
        /// copied.
        /// </summary>
        public FootprintComponent footprint { get { return (FootprintComponent)GetComponent(GameComponentsLookup.Footprint); } }

        public bool hasFootprint { get { return HasComponent(GameComponentsLookup.Footprint); } }

        public Entity AddFootprint(FootprintDataVO newFootprint, Entity newCurrOverride)
        {
            var component = CreateComponent<FootprintComponent>(GameComponentsLookup.Footprint);
            component.footprint = newFootprint;
            component.currOverride = newCurrOverride;
            return AddComponent(GameComponentsLookup.Footprint, component);
        }

        public Entity ReplaceFootprint(FootprintDataVO newFootprint, Entity newCurrOverride)
        {
            var component = CreateComponent<FootprintComponent>(GameComponentsLookup.Footprint);
            component.footprint = newFootprint;
            component.currOverride = newCurrOverride;
            ReplaceComponent(GameComponentsLookup.Footprint, component);
            return this;
        }

        public Entity RemoveFootprint()
        {
            return RemoveComponent(GameComponentsLookup.Footprint);
        }
        /// <summary>
        /// Returns the GameObjectComponent on slot 15, not the Unity GameObject of the view;
        /// viewObject returns that one.
        /// </summary>
        public GameObjectComponent gameObject { get { return (GameObjectComponent)GetComponent(GameComponentsLookup.GameObject); } }

        public bool hasGameObject { get { return HasComponent(GameComponentsLookup.GameObject); } }

        public Entity AddGameObject(System.String newId, System.Boolean newIsMergeable, System.Boolean newCanDrag, System.Int64 newUniqueId, System.Int32 newLevel, GameObjectType newType, System.Boolean newExcludeFromSave)
        {
            var component = CreateComponent<GameObjectComponent>(GameComponentsLookup.GameObject);
            component.id = newId;
            component.isMergeable = newIsMergeable;
            component.canDrag = newCanDrag;
            component.uniqueId = newUniqueId;
            component.level = newLevel;
            component.type = newType;
            component.excludeFromSave = newExcludeFromSave;
            return AddComponent(GameComponentsLookup.GameObject, component);
        }

        public Entity ReplaceGameObject(System.String newId, System.Boolean newIsMergeable, System.Boolean newCanDrag, System.Int64 newUniqueId, System.Int32 newLevel, GameObjectType newType, System.Boolean newExcludeFromSave)
        {
            var component = CreateComponent<GameObjectComponent>(GameComponentsLookup.GameObject);
            component.id = newId;
            component.isMergeable = newIsMergeable;
            component.canDrag = newCanDrag;
            component.uniqueId = newUniqueId;
            component.level = newLevel;
            component.type = newType;
            component.excludeFromSave = newExcludeFromSave;
            ReplaceComponent(GameComponentsLookup.GameObject, component);
            return this;
        }

        public Entity RemoveGameObject()
        {
            return RemoveComponent(GameComponentsLookup.GameObject);
        }
        /// <summary>
        /// Gear component on slot 16.
        /// </summary>
        public GearComponent gear { get { return (GearComponent)GetComponent(GameComponentsLookup.Gear); } }

        public bool hasGear { get { return HasComponent(GameComponentsLookup.Gear); } }

        public Entity AddGear(System.String newId)
        {
            var component = CreateComponent<GearComponent>(GameComponentsLookup.Gear);
            component.id = newId;
            return AddComponent(GameComponentsLookup.Gear, component);
        }

        public Entity ReplaceGear(System.String newId)
        {
            var component = CreateComponent<GearComponent>(GameComponentsLookup.Gear);
            component.id = newId;
            ReplaceComponent(GameComponentsLookup.Gear, component);
            return this;
        }

        public Entity RemoveGear()
        {
            return RemoveComponent(GameComponentsLookup.Gear);
        }
        /// <summary>
        /// Gear holder component on slot 17. The slot list passed in is stored by reference, so
        /// later edits to that list show through the component.
        /// </summary>
        public GearHolderComponent gearHolder { get { return (GearHolderComponent)GetComponent(GameComponentsLookup.GearHolder); } }

        public bool hasGearHolder { get { return HasComponent(GameComponentsLookup.GearHolder); } }

        public Entity AddGearHolder(System.Collections.Generic.List<GearSlot> newGearSlots)
        {
            var component = CreateComponent<GearHolderComponent>(GameComponentsLookup.GearHolder);
            component.gearSlots = newGearSlots;
            return AddComponent(GameComponentsLookup.GearHolder, component);
        }

        public Entity ReplaceGearHolder(System.Collections.Generic.List<GearSlot> newGearSlots)
        {
            var component = CreateComponent<GearHolderComponent>(GameComponentsLookup.GearHolder);
            component.gearSlots = newGearSlots;
            ReplaceComponent(GameComponentsLookup.GearHolder, component);
            return this;
        }

        public Entity RemoveGearHolder()
        {
            return RemoveComponent(GameComponentsLookup.GearHolder);
        }
        /// <summary>
        /// Component on slot 18.
        /// </summary>
        public GemChest30DayComponent gemChest30Day { get { return (GemChest30DayComponent)GetComponent(GameComponentsLookup.GemChest30Day); } }

        public bool hasGemChest30Day { get { return HasComponent(GameComponentsLookup.GemChest30Day); } }

        public Entity AddGemChest30Day(System.Int32 newCurrentPackValue, System.Int32 newDayLeft, GEM_CHEST_STATE newGemChestState)
        {
            var component = CreateComponent<GemChest30DayComponent>(GameComponentsLookup.GemChest30Day);
            component.currentPackValue = newCurrentPackValue;
            component.dayLeft = newDayLeft;
            component.gemChestState = newGemChestState;
            return AddComponent(GameComponentsLookup.GemChest30Day, component);
        }

        public Entity ReplaceGemChest30Day(System.Int32 newCurrentPackValue, System.Int32 newDayLeft, GEM_CHEST_STATE newGemChestState)
        {
            var component = CreateComponent<GemChest30DayComponent>(GameComponentsLookup.GemChest30Day);
            component.currentPackValue = newCurrentPackValue;
            component.dayLeft = newDayLeft;
            component.gemChestState = newGemChestState;
            ReplaceComponent(GameComponentsLookup.GemChest30Day, component);
            return this;
        }

        public Entity RemoveGemChest30Day()
        {
            return RemoveComponent(GameComponentsLookup.GemChest30Day);
        }
        /// <summary>
        /// Grid component on slot 19; cell, row and col read through it.
        /// </summary>
        public GridComponent grid { get { return (GridComponent)GetComponent(GameComponentsLookup.Grid); } }

        public bool hasGrid { get { return HasComponent(GameComponentsLookup.Grid); } }

        public Entity AddGrid(Cell newCell)
        {
            var component = CreateComponent<GridComponent>(GameComponentsLookup.Grid);
            component.cell = newCell;
            return AddComponent(GameComponentsLookup.Grid, component);
        }

        public Entity ReplaceGrid(Cell newCell)
        {
            var component = CreateComponent<GridComponent>(GameComponentsLookup.Grid);
            component.cell = newCell;
            ReplaceComponent(GameComponentsLookup.Grid, component);
            return this;
        }

        public Entity RemoveGrid()
        {
            return RemoveComponent(GameComponentsLookup.Grid);
        }
        /// <summary>
        /// Harvestable component on slot 20.
        /// </summary>
        public HarvestableComponent harvestable { get { return (HarvestableComponent)GetComponent(GameComponentsLookup.Harvestable); } }

        public bool hasHarvestable { get { return HasComponent(GameComponentsLookup.Harvestable); } }

        public Entity AddHarvestable(System.Single newHarvestTime, System.Int32 newMaxWorkingHarvester, System.Int32 newHarvestCharges)
        {
            var component = CreateComponent<HarvestableComponent>(GameComponentsLookup.Harvestable);
            component.harvestTime = newHarvestTime;
            component.maxWorkingHarvester = newMaxWorkingHarvester;
            component.harvestCharges = newHarvestCharges;
            return AddComponent(GameComponentsLookup.Harvestable, component);
        }

        public Entity ReplaceHarvestable(System.Single newHarvestTime, System.Int32 newMaxWorkingHarvester, System.Int32 newHarvestCharges)
        {
            var component = CreateComponent<HarvestableComponent>(GameComponentsLookup.Harvestable);
            component.harvestTime = newHarvestTime;
            component.maxWorkingHarvester = newMaxWorkingHarvester;
            component.harvestCharges = newHarvestCharges;
            ReplaceComponent(GameComponentsLookup.Harvestable, component);
            return this;
        }

        public Entity RemoveHarvestable()
        {
            return RemoveComponent(GameComponentsLookup.Harvestable);
        }
        /// <summary>
        /// Harvester component on slot 21. Its target is a reference to another entity, which may
        /// be destroyed independently.
        /// </summary>
        public HarvesterComponent harvester { get { return (HarvesterComponent)GetComponent(GameComponentsLookup.Harvester); } }

        public bool hasHarvester { get { return HasComponent(GameComponentsLookup.Harvester); } }

        public Entity AddHarvester(System.String newHomeObjectId, System.Int64 newHutUniqueId, Entity newTarget, System.Single newIdleTime, System.Single newMoveSpeed, System.Single newHarvestSpeed, System.Single newHarvestRemainingTime)
        {
            var component = CreateComponent<HarvesterComponent>(GameComponentsLookup.Harvester);
            component.homeObjectId = newHomeObjectId;
            component.hutUniqueId = newHutUniqueId;
            component.target = newTarget;
            component.idleTime = newIdleTime;
            component.moveSpeed = newMoveSpeed;
            component.harvestSpeed = newHarvestSpeed;
            component.harvestRemainingTime = newHarvestRemainingTime;
            return AddComponent(GameComponentsLookup.Harvester, component);
        }

        public Entity ReplaceHarvester(System.String newHomeObjectId, System.Int64 newHutUniqueId, Entity newTarget, System.Single newIdleTime, System.Single newMoveSpeed, System.Single newHarvestSpeed, System.Single newHarvestRemainingTime)
        {
            var component = CreateComponent<HarvesterComponent>(GameComponentsLookup.Harvester);
            component.homeObjectId = newHomeObjectId;
            component.hutUniqueId = newHutUniqueId;
            component.target = newTarget;
            component.idleTime = newIdleTime;
            component.moveSpeed = newMoveSpeed;
            component.harvestSpeed = newHarvestSpeed;
            component.harvestRemainingTime = newHarvestRemainingTime;
            ReplaceComponent(GameComponentsLookup.Harvester, component);
            return this;
        }

        public Entity RemoveHarvester()
        {
            return RemoveComponent(GameComponentsLookup.Harvester);
        }
        /// <summary>
        /// Hero level component on slot 23.
        /// </summary>
        public HeroLevelComponent heroLevel { get { return (HeroLevelComponent)GetComponent(GameComponentsLookup.HeroLevel); } }

        public bool hasHeroLevel { get { return HasComponent(GameComponentsLookup.HeroLevel); } }

        public Entity AddHeroLevel(System.Single newExperience, System.Int32 newPromotionLevel, System.Int32 newStarLevel, System.Int32 nextLevelCap)
        {
            var component = CreateComponent<HeroLevelComponent>(GameComponentsLookup.HeroLevel);
            component.experience = newExperience;
            component.promotionLevel = newPromotionLevel;
            component.starLevel = newStarLevel;
            component.nextLevelCap = nextLevelCap;
            return AddComponent(GameComponentsLookup.HeroLevel, component);
        }

        public Entity ReplaceHeroLevel(System.Single newExperience, System.Int32 newPromotionLevel, System.Int32 newStarLevel, System.Int32 nextLevelCap)
        {
            var component = CreateComponent<HeroLevelComponent>(GameComponentsLookup.HeroLevel);
            component.experience = newExperience;
            component.promotionLevel = newPromotionLevel;
            component.starLevel = newStarLevel;
            component.nextLevelCap = nextLevelCap;
            ReplaceComponent(GameComponentsLookup.HeroLevel, component);
            return this;
        }

        public Entity RemoveHeroLevel()
        {
            return RemoveComponent(GameComponentsLookup.HeroLevel);
        }
        /// <summary>
        /// Hero pedestal component on slot 24.
        /// </summary>
        public HeroPedestalComponent heroPedestal { get { return (HeroPedestalComponent)GetComponent(GameComponentsLookup.HeroPedestal); } }

        public bool hasHeroPedestal { get { return HasComponent(GameComponentsLookup.HeroPedestal); } }

        public Entity AddHeroPedestal(System.String newContainedObject, System.Int32 newCurrentCharges, System.Int32 newTargetCharges)
        {
            var component = CreateComponent<HeroPedestalComponent>(GameComponentsLookup.HeroPedestal);
            component.containedObject = newContainedObject;
            component.currentCharges = newCurrentCharges;
            component.targetCharges = newTargetCharges;
            return AddComponent(GameComponentsLookup.HeroPedestal, component);
        }

        public Entity ReplaceHeroPedestal(System.String newContainedObject, System.Int32 newCurrentCharges, System.Int32 newTargetCharges)
        {
            var component = CreateComponent<HeroPedestalComponent>(GameComponentsLookup.HeroPedestal);
            component.containedObject = newContainedObject;
            component.currentCharges = newCurrentCharges;
            component.targetCharges = newTargetCharges;
            ReplaceComponent(GameComponentsLookup.HeroPedestal, component);
            return this;
        }

        public Entity RemoveHeroPedestal()
        {
            return RemoveComponent(GameComponentsLookup.HeroPedestal);
        }
        /// <summary>
        /// Hut component on slot 26.
        /// </summary>
        public HutComponent hut { get { return (HutComponent)GetComponent(GameComponentsLookup.Hut); } }

        public bool hasHut { get { return HasComponent(GameComponentsLookup.Hut); } }

        public Entity AddHut(System.Int32 newWorkActionCapIncrease, System.String newHarvestersId)
        {
            var component = CreateComponent<HutComponent>(GameComponentsLookup.Hut);
            component.workActionCapIncrease = newWorkActionCapIncrease;
            component.harvestersId = newHarvestersId;
            return AddComponent(GameComponentsLookup.Hut, component);
        }

        public Entity ReplaceHut(System.Int32 newWorkActionCapIncrease, System.String newHarvestersId)
        {
            var component = CreateComponent<HutComponent>(GameComponentsLookup.Hut);
            component.workActionCapIncrease = newWorkActionCapIncrease;
            component.harvestersId = newHarvestersId;
            ReplaceComponent(GameComponentsLookup.Hut, component);
            return this;
        }

        public Entity RemoveHut()
        {
            return RemoveComponent(GameComponentsLookup.Hut);
        }
        /// <summary>
        /// Knight component on slot 27; TweenToTarget reads its moveSpeed.
        /// </summary>
        public KnightComponent knight { get { return (KnightComponent)GetComponent(GameComponentsLookup.Knight); } }

        public bool hasKnight { get { return HasComponent(GameComponentsLookup.Knight); } }

        public Entity AddKnight(System.String newHomeObjectId, System.Int64 newHutUniqueId, Entity newTarget, System.Single newMoveSpeed)
        {
            var component = CreateComponent<KnightComponent>(GameComponentsLookup.Knight);
            component.homeObjectId = newHomeObjectId;
            component.hutUniqueId = newHutUniqueId;
            component.target = newTarget;
            component.moveSpeed = newMoveSpeed;
            return AddComponent(GameComponentsLookup.Knight, component);
        }

        public Entity ReplaceKnight(System.String newHomeObjectId, System.Int64 newHutUniqueId, Entity newTarget, System.Single newMoveSpeed)
        {
            var component = CreateComponent<KnightComponent>(GameComponentsLookup.Knight);
            component.homeObjectId = newHomeObjectId;
            component.hutUniqueId = newHutUniqueId;
            component.target = newTarget;
            component.moveSpeed = newMoveSpeed;
            ReplaceComponent(GameComponentsLookup.Knight, component);
            return this;
        }

        public Entity RemoveKnight()
        {
            return RemoveComponent(GameComponentsLookup.Knight);
        }
        /// <summary>
        /// Loot container component on slot 28. The loot list is stored by reference.
        /// </summary>
        public LootContainer lootContainer { get { return (LootContainer)GetComponent(GameComponentsLookup.LootContainer); } }

        public bool hasLootContainer { get { return HasComponent(GameComponentsLookup.LootContainer); } }

        public Entity AddLootContainer(System.Collections.Generic.List<System.String> newLoot)
        {
            var component = CreateComponent<LootContainer>(GameComponentsLookup.LootContainer);
            component.loot = newLoot;
            return AddComponent(GameComponentsLookup.LootContainer, component);
        }

        public Entity ReplaceLootContainer(System.Collections.Generic.List<System.String> newLoot)
        {
            var component = CreateComponent<LootContainer>(GameComponentsLookup.LootContainer);
            component.loot = newLoot;
            ReplaceComponent(GameComponentsLookup.LootContainer, component);
            return this;
        }

        public Entity RemoveLootContainer()
        {
            return RemoveComponent(GameComponentsLookup.LootContainer);
        }
        /// <summary>
        /// Mission component on slot 29.
        /// </summary>
        public MissionComponent mission { get { return (MissionComponent)GetComponent(GameComponentsLookup.Mission); } }

        public bool hasMission { get { return HasComponent(GameComponentsLookup.Mission); } }

        public Entity AddMission(System.String newId, MissionState newCurrentState, MissionType newMissionType, System.Single newCooldownTime, System.Int32 newCurrentGoalCount, System.Single newProgressDuration)
        {
            var component = CreateComponent<MissionComponent>(GameComponentsLookup.Mission);
            component.id = newId;
            component.currentState = newCurrentState;
            component.missionType = newMissionType;
            component.cooldownTime = newCooldownTime;
            component.currentGoalCount = newCurrentGoalCount;
            component.progressDuration = newProgressDuration;
            return AddComponent(GameComponentsLookup.Mission, component);
        }

        public Entity ReplaceMission(System.String newId, MissionState newCurrentState, MissionType newMissionType, System.Single newCooldownTime, System.Int32 newCurrentGoalCount, System.Single newProgressDuration)
        {
            var component = CreateComponent<MissionComponent>(GameComponentsLookup.Mission);
            component.id = newId;
            component.currentState = newCurrentState;
            component.missionType = newMissionType;
            component.cooldownTime = newCooldownTime;
            component.currentGoalCount = newCurrentGoalCount;
            component.progressDuration = newProgressDuration;
            ReplaceComponent(GameComponentsLookup.Mission, component);
            return this;
        }

        public Entity RemoveMission()
        {
            return RemoveComponent(GameComponentsLookup.Mission);
        }
        /// <summary>
        /// Object container component on slot 30.
        /// </summary>
        public ObjectContainerComponent objectContainer { get { return (ObjectContainerComponent)GetComponent(GameComponentsLookup.ObjectContainer); } }

        public bool hasObjectContainer { get { return HasComponent(GameComponentsLookup.ObjectContainer); } }

        public Entity AddObjectContainer(System.String newContainedObjectId, System.Int32 newMaxSize, System.Int32 newCurrObjectCount)
        {
            var component = CreateComponent<ObjectContainerComponent>(GameComponentsLookup.ObjectContainer);
            component.containedObjectId = newContainedObjectId;
            component.maxSize = newMaxSize;
            component.currObjectCount = newCurrObjectCount;
            return AddComponent(GameComponentsLookup.ObjectContainer, component);
        }

        public Entity ReplaceObjectContainer(System.String newContainedObjectId, System.Int32 newMaxSize, System.Int32 newCurrObjectCount)
        {
            var component = CreateComponent<ObjectContainerComponent>(GameComponentsLookup.ObjectContainer);
            component.containedObjectId = newContainedObjectId;
            component.maxSize = newMaxSize;
            component.currObjectCount = newCurrObjectCount;
            ReplaceComponent(GameComponentsLookup.ObjectContainer, component);
            return this;
        }

        public Entity RemoveObjectContainer()
        {
            return RemoveComponent(GameComponentsLookup.ObjectContainer);
        }
        /// <summary>
        /// Path finder component on slot 31. TweenToTarget overwrites its targetPos in place, and
        /// HasReachedDestination reads it.
        /// </summary>
        public PathFinderComponent pathFinder { get { return (PathFinderComponent)GetComponent(GameComponentsLookup.PathFinder); } }

        public bool hasPathFinder { get { return HasComponent(GameComponentsLookup.PathFinder); } }

        public Entity AddPathFinder(Cell newTargetCell, UnityEngine.Vector3 newTargetPos)
        {
            var component = CreateComponent<PathFinderComponent>(GameComponentsLookup.PathFinder);
            component.targetCell = newTargetCell;
            component.targetPos = newTargetPos;
            return AddComponent(GameComponentsLookup.PathFinder, component);
        }

        public Entity ReplacePathFinder(Cell newTargetCell, UnityEngine.Vector3 newTargetPos)
        {
            var component = CreateComponent<PathFinderComponent>(GameComponentsLookup.PathFinder);
            component.targetCell = newTargetCell;
            component.targetPos = newTargetPos;
            ReplaceComponent(GameComponentsLookup.PathFinder, component);
            return this;
        }

        public Entity RemovePathFinder()
        {
            return RemoveComponent(GameComponentsLookup.PathFinder);
        }
        /// <summary>
        /// Phoenix component on slot 32.
        /// </summary>
        public PhoenixComponent phoenix { get { return (PhoenixComponent)GetComponent(GameComponentsLookup.Phoenix); } }

        public bool hasPhoenix { get { return HasComponent(GameComponentsLookup.Phoenix); } }

        public Entity AddPhoenix(System.Single newMoveSpeed, System.Single newHealingPower, System.Single newLeftoverHealingPower, Cell newHealingCell)
        {
            var component = CreateComponent<PhoenixComponent>(GameComponentsLookup.Phoenix);
            component.moveSpeed = newMoveSpeed;
            component.healingPower = newHealingPower;
            component.leftoverHealingPower = newLeftoverHealingPower;
            component.healingCell = newHealingCell;
            return AddComponent(GameComponentsLookup.Phoenix, component);
        }

        public Entity ReplacePhoenix(System.Single newMoveSpeed, System.Single newHealingPower, System.Single newLeftoverHealingPower, Cell newHealingCell)
        {
            var component = CreateComponent<PhoenixComponent>(GameComponentsLookup.Phoenix);
            component.moveSpeed = newMoveSpeed;
            component.healingPower = newHealingPower;
            component.leftoverHealingPower = newLeftoverHealingPower;
            component.healingCell = newHealingCell;
            ReplaceComponent(GameComponentsLookup.Phoenix, component);
            return this;
        }

        public Entity RemovePhoenix()
        {
            return RemoveComponent(GameComponentsLookup.Phoenix);
        }
        /// <summary>
        /// Quest actor component on slot 34.
        /// </summary>
        public QuestActor questActor { get { return (QuestActor)GetComponent(GameComponentsLookup.QuestActor); } }

        public bool hasQuestActor { get { return HasComponent(GameComponentsLookup.QuestActor); } }

        public Entity AddQuestActor(Entity newCurrQuestEntity)
        {
            var component = CreateComponent<QuestActor>(GameComponentsLookup.QuestActor);
            component.currQuestEntity = newCurrQuestEntity;
            return AddComponent(GameComponentsLookup.QuestActor, component);
        }

        public Entity ReplaceQuestActor(Entity newCurrQuestEntity)
        {
            var component = CreateComponent<QuestActor>(GameComponentsLookup.QuestActor);
            component.currQuestEntity = newCurrQuestEntity;
            ReplaceComponent(GameComponentsLookup.QuestActor, component);
            return this;
        }

        public Entity RemoveQuestActor()
        {
            return RemoveComponent(GameComponentsLookup.QuestActor);
        }
        /// <summary>
        /// Quest component on slot 35. The currActors list is stored by reference.
        /// </summary>
        public QuestComponent quest { get { return (QuestComponent)GetComponent(GameComponentsLookup.Quest); } }

        public bool hasQuest { get { return HasComponent(GameComponentsLookup.Quest); } }

        public Entity AddQuest(QuestState newQuestState, System.String newCurrQuestId, System.Single newTotalTime, System.Single newRemainingTime, Entity newOwner, System.Single newCoolDownTime, System.Collections.Generic.List<System.Int64> newCurrActors)
        {
            var component = CreateComponent<QuestComponent>(GameComponentsLookup.Quest);
            component.questState = newQuestState;
            component.currQuestId = newCurrQuestId;
            component.totalTime = newTotalTime;
            component.remainingTime = newRemainingTime;
            component.owner = newOwner;
            component.coolDownTime = newCoolDownTime;
            component.currActors = newCurrActors;
            return AddComponent(GameComponentsLookup.Quest, component);
        }

        public Entity ReplaceQuest(QuestState newQuestState, System.String newCurrQuestId, System.Single newTotalTime, System.Single newRemainingTime, Entity newOwner, System.Single newCoolDownTime, System.Collections.Generic.List<System.Int64> newCurrActors)
        {
            var component = CreateComponent<QuestComponent>(GameComponentsLookup.Quest);
            component.questState = newQuestState;
            component.currQuestId = newCurrQuestId;
            component.totalTime = newTotalTime;
            component.remainingTime = newRemainingTime;
            component.owner = newOwner;
            component.coolDownTime = newCoolDownTime;
            component.currActors = newCurrActors;
            ReplaceComponent(GameComponentsLookup.Quest, component);
            return this;
        }

        public Entity RemoveQuest()
        {
            return RemoveComponent(GameComponentsLookup.Quest);
        }
        /// <summary>
        /// Recipe component on slot 36.
        /// </summary>
        public RecipeComponent recipe { get { return (RecipeComponent)GetComponent(GameComponentsLookup.Recipe); } }

        public bool hasRecipe { get { return HasComponent(GameComponentsLookup.Recipe); } }

        public Entity AddRecipe(System.Collections.Generic.List<Ingredient> newIngredients, RecipeState newCurrentState, System.Single newCooldown)
        {
            var component = CreateComponent<RecipeComponent>(GameComponentsLookup.Recipe);
            component.ingredients = newIngredients;
            component.currentState = newCurrentState;
            component.cooldown = newCooldown;
            return AddComponent(GameComponentsLookup.Recipe, component);
        }

        public Entity ReplaceRecipe(System.Collections.Generic.List<Ingredient> newIngredients, RecipeState newCurrentState, System.Single newCooldown)
        {
            var component = CreateComponent<RecipeComponent>(GameComponentsLookup.Recipe);
            component.ingredients = newIngredients;
            component.currentState = newCurrentState;
            component.cooldown = newCooldown;
            ReplaceComponent(GameComponentsLookup.Recipe, component);
            return this;
        }

        public Entity RemoveRecipe()
        {
            return RemoveComponent(GameComponentsLookup.Recipe);
        }
        /// <summary>
        /// Region member component on slot 37.
        /// </summary>
        public RegionMemberComponent regionMember { get { return (RegionMemberComponent)GetComponent(GameComponentsLookup.RegionMember); } }

        public bool hasRegionMember { get { return HasComponent(GameComponentsLookup.RegionMember); } }

        public Entity AddRegionMember(System.String newId, System.String newName, System.Boolean newOnline, System.Int32 newTrophiesReward, System.Single newProtectionTime, System.Boolean newIsOwner, System.Int32 newSlot, System.Int32 newLeaderboardRank)
        {
            var component = CreateComponent<RegionMemberComponent>(GameComponentsLookup.RegionMember);
            component.id = newId;
            component.name = newName;
            component.online = newOnline;
            component.trophiesReward = newTrophiesReward;
            component.protectionTime = newProtectionTime;
            component.isOwner = newIsOwner;
            component.slot = newSlot;
            component.leaderboardRank = newLeaderboardRank;
            return AddComponent(GameComponentsLookup.RegionMember, component);
        }

        public Entity ReplaceRegionMember(System.String newId, System.String newName, System.Boolean newOnline, System.Int32 newTrophiesReward, System.Single newProtectionTime, System.Boolean newIsOwner, System.Int32 newSlot, System.Int32 newLeaderboardRank)
        {
            var component = CreateComponent<RegionMemberComponent>(GameComponentsLookup.RegionMember);
            component.id = newId;
            component.name = newName;
            component.online = newOnline;
            component.trophiesReward = newTrophiesReward;
            component.protectionTime = newProtectionTime;
            component.isOwner = newIsOwner;
            component.slot = newSlot;
            component.leaderboardRank = newLeaderboardRank;
            ReplaceComponent(GameComponentsLookup.RegionMember, component);
            return this;
        }

        public Entity RemoveRegionMember()
        {
            return RemoveComponent(GameComponentsLookup.RegionMember);
        }
        /// <summary>
        /// Flag on slot 38.
        /// </summary>
        public bool isShowUnselectSpeedUpHUD
        {
            get { return HasComponent(GameComponentsLookup.ShowUnselectSpeedUpHUD); }
            set
            {
                if (value != isShowUnselectSpeedUpHUD)
                {
                    if (value)
                    {
                        AddComponent(GameComponentsLookup.ShowUnselectSpeedUpHUD, showUnselectSpeedUpHUDComponent);
                    }
                    else
                    {
                        RemoveComponent(GameComponentsLookup.ShowUnselectSpeedUpHUD);
                    }
                }
            }
        }

        public Entity IsShowUnselectSpeedUpHUD(bool value)
        {
            isShowUnselectSpeedUpHUD = value;
            return this;
        }
        /// <summary>
        /// State component on slot 39; it stores a state machine reference.
        /// </summary>
        public StateComponent state { get { return (StateComponent)GetComponent(GameComponentsLookup.State); } }

        public bool hasState { get { return HasComponent(GameComponentsLookup.State); } }

        public Entity AddState(StateMachine newStateMachine)
        {
            var component = CreateComponent<StateComponent>(GameComponentsLookup.State);
            component.stateMachine = newStateMachine;
            return AddComponent(GameComponentsLookup.State, component);
        }

        public Entity ReplaceState(StateMachine newStateMachine)
        {
            var component = CreateComponent<StateComponent>(GameComponentsLookup.State);
            component.stateMachine = newStateMachine;
            ReplaceComponent(GameComponentsLookup.State, component);
            return this;
        }

        public Entity RemoveState()
        {
            return RemoveComponent(GameComponentsLookup.State);
        }
        /// <summary>
        /// Tap sequence action component on slot 40. The actions array is stored by reference.
        /// </summary>
        public TapSequenceActionComponent tapSequenceAction { get { return (TapSequenceActionComponent)GetComponent(GameComponentsLookup.TapSequenceAction); } }

        public bool hasTapSequenceAction { get { return HasComponent(GameComponentsLookup.TapSequenceAction); } }

        public Entity AddTapSequenceAction(System.String[] newActions, System.Int32 newIndex)
        {
            var component = CreateComponent<TapSequenceActionComponent>(GameComponentsLookup.TapSequenceAction);
            component.actions = newActions;
            component.index = newIndex;
            return AddComponent(GameComponentsLookup.TapSequenceAction, component);
        }

        public Entity ReplaceTapSequenceAction(System.String[] newActions, System.Int32 newIndex)
        {
            var component = CreateComponent<TapSequenceActionComponent>(GameComponentsLookup.TapSequenceAction);
            component.actions = newActions;
            component.index = newIndex;
            ReplaceComponent(GameComponentsLookup.TapSequenceAction, component);
            return this;
        }

        public Entity RemoveTapSequenceAction()
        {
            return RemoveComponent(GameComponentsLookup.TapSequenceAction);
        }
        /// <summary>
        /// Timed action component on slot 41.
        /// </summary>
        public TimedActionComponent timedAction { get { return (TimedActionComponent)GetComponent(GameComponentsLookup.TimedAction); } }

        public bool hasTimedAction { get { return HasComponent(GameComponentsLookup.TimedAction); } }

        public Entity AddTimedAction(System.Boolean newEnabled, System.Single newTargetTime, System.Single newInitTime, System.Int32 newLoops)
        {
            var component = CreateComponent<TimedActionComponent>(GameComponentsLookup.TimedAction);
            component.enabled = newEnabled;
            component.targetTime = newTargetTime;
            component.initTime = newInitTime;
            component.loops = newLoops;
            return AddComponent(GameComponentsLookup.TimedAction, component);
        }

        public Entity ReplaceTimedAction(System.Boolean newEnabled, System.Single newTargetTime, System.Single newInitTime, System.Int32 newLoops)
        {
            var component = CreateComponent<TimedActionComponent>(GameComponentsLookup.TimedAction);
            component.enabled = newEnabled;
            component.targetTime = newTargetTime;
            component.initTime = newInitTime;
            component.loops = newLoops;
            ReplaceComponent(GameComponentsLookup.TimedAction, component);
            return this;
        }

        public Entity RemoveTimedAction()
        {
            return RemoveComponent(GameComponentsLookup.TimedAction);
        }
        /// <summary>
        /// Tween component on slot 43; MoveToPosition and UpdateOrientation both need it.
        /// </summary>
        public TweenComponent tween { get { return (TweenComponent)GetComponent(GameComponentsLookup.Tween); } }

        public bool hasTween { get { return HasComponent(GameComponentsLookup.Tween); } }

        public Entity AddTween(UnityEngine.Vector3 newStartPosition, UnityEngine.Vector3 newTargetPosition, Easing.Functions newEaseType, System.Boolean newIsDirty, System.Single newCurrDuration, System.Single newDuration)
        {
            var component = CreateComponent<TweenComponent>(GameComponentsLookup.Tween);
            component.startPosition = newStartPosition;
            component.targetPosition = newTargetPosition;
            component.easeType = newEaseType;
            component.isDirty = newIsDirty;
            component.currDuration = newCurrDuration;
            component.duration = newDuration;
            return AddComponent(GameComponentsLookup.Tween, component);
        }

        public Entity ReplaceTween(UnityEngine.Vector3 newStartPosition, UnityEngine.Vector3 newTargetPosition, Easing.Functions newEaseType, System.Boolean newIsDirty, System.Single newCurrDuration, System.Single newDuration)
        {
            var component = CreateComponent<TweenComponent>(GameComponentsLookup.Tween);
            component.startPosition = newStartPosition;
            component.targetPosition = newTargetPosition;
            component.easeType = newEaseType;
            component.isDirty = newIsDirty;
            component.currDuration = newCurrDuration;
            component.duration = newDuration;
            ReplaceComponent(GameComponentsLookup.Tween, component);
            return this;
        }

        public Entity RemoveTween()
        {
            return RemoveComponent(GameComponentsLookup.Tween);
        }
        /// <summary>
        /// View component on slot 44; transform, viewObject and every movement and animation helper
        /// depend on it.
        /// </summary>
        public ViewComponent view { get { return (ViewComponent)GetComponent(GameComponentsLookup.View); } }

        public bool hasView { get { return HasComponent(GameComponentsLookup.View); } }

        public Entity AddView(UnityEngine.GameObject newView, System.Collections.Generic.List<UnityEngine.SpriteRenderer> newRenderers)
        {
            var component = CreateComponent<ViewComponent>(GameComponentsLookup.View);
            component.view = newView;
            component.renderers = newRenderers;
            return AddComponent(GameComponentsLookup.View, component);
        }

        public Entity ReplaceView(UnityEngine.GameObject newView, System.Collections.Generic.List<UnityEngine.SpriteRenderer> newRenderers)
        {
            var component = CreateComponent<ViewComponent>(GameComponentsLookup.View);
            component.view = newView;
            component.renderers = newRenderers;
            ReplaceComponent(GameComponentsLookup.View, component);
            return this;
        }

        public Entity RemoveView()
        {
            return RemoveComponent(GameComponentsLookup.View);
        }
        /// <summary>
        /// Slots 11 and 12 appear after the others. Member order does not matter, since each
        /// accessor hard-codes its own index.
        /// </summary>
        public ExpeditionItemComponent expeditionItem { get { return (ExpeditionItemComponent)GetComponent(GameComponentsLookup.ExpeditionItem); } }

        public bool hasExpeditionItem { get { return HasComponent(GameComponentsLookup.ExpeditionItem); } }

        public Entity AddExpeditionItem(System.String newItemType)
        {
            var component = CreateComponent<ExpeditionItemComponent>(GameComponentsLookup.ExpeditionItem);
            component.itemType = newItemType;
            return AddComponent(GameComponentsLookup.ExpeditionItem, component);
        }

        public Entity ReplaceExpeditionItem(System.String newItemType)
        {
            var component = CreateComponent<ExpeditionItemComponent>(GameComponentsLookup.ExpeditionItem);
            component.itemType = newItemType;
            ReplaceComponent(GameComponentsLookup.ExpeditionItem, component);
            return this;
        }

        public Entity RemoveExpeditionItem()
        {
            return RemoveComponent(GameComponentsLookup.ExpeditionItem);
        }
        public ExperienceValueItemComponent experienceValueItem { get { return (ExperienceValueItemComponent)GetComponent(GameComponentsLookup.ExperienceValueItem); } }

        public bool hasExperienceValueItem { get { return HasComponent(GameComponentsLookup.ExperienceValueItem); } }

        public Entity AddExperienceValueItem(System.Single newValue)
        {
            var component = CreateComponent<ExperienceValueItemComponent>(GameComponentsLookup.ExperienceValueItem);
            component.value = newValue;
            return AddComponent(GameComponentsLookup.ExperienceValueItem, component);
        }

        public Entity ReplaceExperienceValueItem(System.Single newValue)
        {
            var component = CreateComponent<ExperienceValueItemComponent>(GameComponentsLookup.ExperienceValueItem);
            component.value = newValue;
            ReplaceComponent(GameComponentsLookup.ExperienceValueItem, component);
            return this;
        }

        public Entity RemoveExperienceValueItem()
        {
            return RemoveComponent(GameComponentsLookup.ExperienceValueItem);
        }
        /// <summary>
        /// Size of the slot array, fixed at construction.
        /// </summary>
        public int totalComponents { get { return _totalComponents; } }

        public int creationIndex { get { return _creationIndex; } }

        /// <summary>
        /// False once destroy has run.
        /// </summary>
        public bool isEnabled { get { return _isEnabled; } }

        /// <summary>
        /// Exposes the shared pool array itself, so changes made through it affect every entity
        /// that uses it.
        /// </summary>
        public Stack<IComponent>[] componentPools { get { return _componentPools; } }

        public PoolMetaData poolMetaData { get { return _poolMetaData; } }

        public Entity AddComponent(int index, IComponent component)
        {
            // The checks run before any change, so a failed add leaves the entity untouched. Each
            // message indexes componentNames with the same index, so the metadata needs a name for
            // every index used.
            if (!_isEnabled) throw new EntityIsNotEnabledException("Cannot add component '" +
                _poolMetaData.componentNames[index] + "' to " + this + "!");
            if (HasComponent(index))
                throw new EntityAlreadyHasComponentException(index, "Cannot add component '" +
                    _poolMetaData.componentNames[index] + "' to " + this + "!",
                    "You should check if an entity already has the component " +
                    "before adding it or use entity.ReplaceComponent().");

            // Adding changes which slots are filled, so all three caches are cleared.
            _components[index] = component;
            _componentsCache = null;
            _componentIndicesCache = null;
            _toStringCache = null;

            // Raised only after the slot and caches are updated, so a handler that calls
            // GetComponents gets the new component.
            if (OnComponentAdded != null)
                OnComponentAdded(this, index, component);

            return this;
        }

        public Entity RemoveComponent(int index)
        {
            if (!_isEnabled) throw new EntityIsNotEnabledException("Cannot remove component '" +
                _poolMetaData.componentNames[index] + "' from " + this + "!");
            // Removing an absent component throws, so removing the same component twice is an
            // error.
            if (!HasComponent(index))
                throw new EntityDoesNotHaveComponentException(index, "Cannot remove component '" +
                    _poolMetaData.componentNames[index] + "' from " + this + "!",
                    "You should check if an entity has the componentbefore removing it.");

            // Removal is a replacement with null; see replaceComponent for the event and pooling
            // order.
            replaceComponent(index, null);

            return this;
        }

        public Entity ReplaceComponent(int index, IComponent component)
        {
            if (!_isEnabled) throw new EntityIsNotEnabledException("Cannot replace component '" +
                _poolMetaData.componentNames[index] + "' on " + this + "!");

            // Null on a filled slot removes the component, and a component on an empty slot adds
            // it. Null on an empty slot does nothing and raises no event.
            if (HasComponent(index))
                replaceComponent(index, component);
            else if (component != null)
                AddComponent(index, component);

            return this;
        }

        /// <summary>
        /// Shared path for swaps and removals. It does not check _isEnabled, which lets
        /// RemoveAllComponents run during destroy.
        /// </summary>
        void replaceComponent(int index, IComponent replacement)
        {
            var previousComponent = _components[index];

            // Passing the stored instance again skips the slot write and the pool push, so an
            // instance is never pushed while it is still stored.
            if (replacement != previousComponent)
            {
                _components[index] = replacement;
                // A swap leaves the same slots filled, so only the component array cache goes
                // stale; the index and text caches are kept.
                _componentsCache = null;
                if (replacement != null)
                {
                    if (OnComponentReplaced != null)
                        OnComponentReplaced(this, index, previousComponent, replacement);
                }
                else
                {
                    // A removal changes which slots are filled and what ToString prints, so these
                    // caches are cleared too.
                    _componentIndicesCache = null;
                    _toStringCache = null;
                    if (OnComponentRemoved != null)
                        OnComponentRemoved(this, index, previousComponent);
                }

                // Pushed after the handlers have run. From here on, CreateComponent can hand the
                // old instance out again, to this entity or to any other that shares the pool.
                GetComponentPool(index).Push(previousComponent);
            }
            else
            {
                // With the same instance, the event is still raised, with previous and new equal.
                // This lets handlers react to an in-place edit that stores the same instance
                // again.
                if (OnComponentReplaced != null)
                    OnComponentReplaced(this, index, previousComponent, replacement);
            }
        }

        public IComponent GetComponent(int index)
        {
            // An empty slot throws instead of returning null, which is why every typed getter
            // needs its has check.
            if (!HasComponent(index))
                throw new EntityDoesNotHaveComponentException(index, "Cannot get component '" +
                    _poolMetaData.componentNames[index] + "' from " + this + "!",
                    "You should check if an entity has the componentbefore getting it.");

            return _components[index];
        }

        /// <summary>
        /// Returns the present components in index order. The cached array itself is returned, so a
        /// change a caller makes to it shows up in later calls until the cache is cleared.
        /// </summary>
        public IComponent[] GetComponents()
        {
            if (_componentsCache == null)
            {
                // Fills a temporary list borrowed from EntitasCache and hands it back after
                // copying its contents into the array.
                var components = EntitasCache.GetIComponentList();
                for (int i = 0; i < _components.Length; i++)
                {
                    var component = _components[i];
                    if (component != null)
                        components.Add(component);
                }
                _componentsCache = components.ToArray();
                EntitasCache.PushIComponentList(components);
            }

            return _componentsCache;
        }

        /// <summary>
        /// For components in slots 15, 19 and 44 this returns [15, 19, 44]. The array stays cached
        /// until an add or removal.
        /// </summary>
        public int[] GetComponentIndices()
        {
            if (_componentIndicesCache == null)
            {
                var indices = EntitasCache.GetIntList();
                for (int i = 0; i < _components.Length; i++)
                {
                    if (_components[i] != null)
                        indices.Add(i);
                }
                _componentIndicesCache = indices.ToArray();
                EntitasCache.PushIntList(indices);
            }

            return _componentIndicesCache;
        }

        public bool HasComponent(int index)
        {
            return _components[index] != null;
        }

        /// <summary>
        /// True only when every listed slot is filled, so an empty index array returns true.
        /// </summary>
        public bool HasComponents(int[] indices)
        {
            for (int i = 0; i < indices.Length; i++)
            {
                if (_components[indices[i]] == null)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True as soon as one listed slot is filled, so an empty index array returns false.
        /// </summary>
        public bool HasAnyComponent(int[] indices)
        {
            for (int i = 0; i < indices.Length; i++)
            {
                if (_components[indices[i]] != null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the text cache once, then removes each present component through
        /// replaceComponent. OnComponentRemoved fires once per component in index order, and each
        /// instance returns to its pool.
        /// </summary>
        public void RemoveAllComponents()
        {
            _toStringCache = null;
            for (int i = 0; i < _components.Length; i++)
            {
                if (_components[i] != null)
                {
                    replaceComponent(i, null);
                }
            }
        }

        public Stack<IComponent> GetComponentPool(int index)
        {
            // Creates a missing stack on first use and stores it in the shared array, so later
            // calls, and other entities using that array, find the same stack.
            var componentPool = _componentPools[index];
            if (componentPool == null)
            {
                componentPool = new Stack<IComponent>();
                _componentPools[index] = componentPool;
            }

            return componentPool;
        }

        /// <summary>
        /// Non-generic form for callers that know only a Type. A pooled instance is returned
        /// whatever its actual type.
        /// </summary>
        public IComponent CreateComponent(int index, Type type)
        {
            var componentPool = GetComponentPool(index);
            // Activator.CreateInstance needs a public parameterless constructor on type when the
            // pool is empty.
            return (componentPool.Count > 0) ? componentPool.Pop() : (IComponent)Activator.CreateInstance(type);
        }

        /// <summary>
        /// The cast throws InvalidCastException if the stack for this index holds an instance of
        /// another type.
        /// </summary>
        public T CreateComponent<T>(int index) where T : new()
        {
            var componentPool = GetComponentPool(index);
            return (componentPool.Count > 0) ? (T)componentPool.Pop() : new T();
        }

        /// <summary>
        /// Number of owners currently retaining the entity.
        /// </summary>
        public int retainCount
        {
            get { return owners.Count; }
        }

        public Entity Retain(object owner)
        {
            // HashSet.Add returns false for an owner already present, so retaining twice with the
            // same owner throws.
            if (!owners.Add(owner))
                throw new EntityIsAlreadyRetainedByOwnerException(this, owner);

            // The retain count is part of the ToString text, so the cached text is cleared.
            _toStringCache = null;

            return this;
        }

        public void Release(object owner)
        {
            // Releasing an owner that holds no retain throws, so retains and releases must pair
            // one to one.
            if (!owners.Remove(owner))
                throw new EntityIsNotRetainedByOwnerException(this, owner);

            // Only the release that empties the owner set raises OnEntityReleased, and its
            // handlers see a retainCount of 0.
            if (owners.Count == 0)
            {
                _toStringCache = null;
                if (OnEntityReleased != null)
                    OnEntityReleased(this);
            }
        }

        /// <summary>
        /// The order of steps matters. Disabling first makes any add or replace attempted by a
        /// handler during the removals throw. The removals then raise OnComponentRemoved for each
        /// component while handlers are still attached, and only after that are the change handlers
        /// dropped.
        /// </summary>
        internal void destroy()
        {
            _isEnabled = false;
            RemoveAllComponents();
            OnComponentAdded = null;
            OnComponentReplaced = null;
            OnComponentRemoved = null;
        }

        /// <summary>
        /// destroy leaves OnEntityReleased attached, so a release after destroy still raises it
        /// until this method is called.
        /// </summary>
        internal void removeAllOnEntityReleasedHandlers()
        {
            OnEntityReleased = null;
        }

        public override string ToString()
        {
            // Builds text such as Entity_7(*2)( followed by the component type names, each passed
            // through RemoveComponentSuffix and joined by a comma and a space, then a closing
            // parenthesis. An entity with no components gives Entity_7(*2)().
            if (_toStringCache == null)
            {
                var sb = new StringBuilder()
                    .Append("Entity_")
                    .Append(_creationIndex)
                    .Append("(")
                    .Append("*")
                    .Append(retainCount)
                    .Append(")")
                    .Append("(");

                var components = GetComponents();
                // lastSeparator is one less than the count, so a comma follows every name but the
                // last.
                var lastSeparator = components.Length - 1;
                for (int i = 0; i < components.Length; i++)
                {
                    sb.Append(components[i].GetType().Name.RemoveComponentSuffix());
                    if (i < lastSeparator)
                        sb.Append(", ");
                }

                sb.Append(")");
                // Stays cached until an add, a removal, a retain or the last release clears it.
                _toStringCache = sb.ToString();
            }

            return _toStringCache;
        }

        /// <summary>
        /// Signature of OnComponentReplaced; previousComponent and newComponent are the same object
        /// when an instance is stored again.
        /// </summary>
        public delegate void ComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent);
        /// <summary>
        /// Used for both the added and the removed event; component is the added instance or the
        /// one just removed.
        /// </summary>
        public delegate void EntityChanged(Entity entity, int index, IComponent component);
        /// <summary>
        /// Signature of OnEntityReleased, raised with the entity whose last owner released it.
        /// </summary>
        public delegate void EntityReleased(Entity entity);
    }
}
