/*
 * Runs one combatant in the older battle flow, from spawning to cleanup. Init loads the hero's
 * entity, state machine and animator, places it in its slot, sets its starting health and leaves
 * it idle. The battle controller then calls OnUpdate each frame, which may start a base attack,
 * then ticks skills, effectors and the current state. Only one skill runs at a time, held in
 * currActiveSkill; TriggerCurrSkill starts it and OnSkillEndEvent ends it. Applied effectors feed
 * the buff and shield totals, and SetHealth clamps health and reports deaths to the battle
 * controller.
 */
using BrataRen.Framework;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Battle.CharacterStates;
using BrataRen.MergeKingdom.Battle.Effectors;
using BrataRen.MergeKingdom.Battle.SagaCampaign;
using BrataRen.MergeKingdom.Battle.Skills;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Rendering;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.MergeKingdom.Battle
{
    /// <summary>
    /// Owns the hero's entity, which Dispose destroys, along with the skill and effector lists that
    /// drive combat for one side of an OldBattleController fight.
    /// </summary>
    public class HeroController : IDisposable
    {
        protected DataProvider dataProvider = ServiceLocator.Instance.GetService<DataProvider>(); // Can be set at runtime
        protected ObjectFactory objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>(); // Can be set at runtime
        protected OldBattleController battleController;

        // Data abstraction for current runtime stats
        public HeroStats heroStats;

        // Combat data object for the hero controller
        public CombatData combatData { get; protected set; }
        public RemoteCombatData remoteCombatData { get; protected set; }

        // Which side the controller is on 
        public BattleSide BattleSide { get; protected set; }

        // healthPool represents the currently state of the character in combat
        private float currHealth;

        // Provides the animation interface for various states
        private Animator heroAnimator;

        // Battle FX controller for skill execution resources
        private OldBattleFXController battleFxController;

        // State Machines
        public States.StateMachine heroStateMachine;

        // Action controller for querying hero specific actions
        private ActionController actionController;

        // Heroes
        private bool heroPaused;
        /// <summary>
        /// The single skill now executing, or null when the hero is free; starting a base attack,
        /// and routing animation events, pause and cancel calls, all depend on it.
        /// </summary>
        private Skill currActiveSkill;

        // What items does this hero have
        private List<ExpeditionItem> expeditionItems;

        // Secondary skill specific states
        // There are two possible secondary skills
        private Skill nextSkill;

        // Current target

        private HeroController targetHero;

        // skills available to this hero
        private List<Skill> availableSkills = new List<Skill>();

        /// <summary>
        /// Effectors currently on this hero; AddEffector adds each instance at most once, and
        /// OnUpdate removes those that have finished.
        /// </summary>
        private List<Effector> appliedEffectors = new List<Effector>();

        // skills available to this hero
        private List<Skill> activeSkills = new List<Skill>();

        public OldBattleSlot targetSlot;

        /// <summary>
        /// Filled at the end of Init from the same object id used to build the entity.
        /// </summary>
        public ObjectDataVO ObjectDataVo;

        // Default Constructor
        public HeroController(OldBattleController battleController, List<ExpeditionItem> allExpeditionItems, RemoteCombatData remoteCombatData = null)
        {
            // The constructor only stores references; the hero has no entity, stats or state
            // machine until Init runs.
            this.battleController = battleController;
            this.remoteCombatData = remoteCombatData;
            this.expeditionItems = allExpeditionItems;
        }

        public List<Skill> AvailableSkills => availableSkills;

        public List<Skill> ActiveSkills => activeSkills;

        /// <summary>
        /// Every assignment, including the same skill again or null, also refreshes the boss skill
        /// icon through the battle controller.
        /// </summary>
        public Skill NextSkill
        {
            get { return nextSkill; }
            set 
            { 
                nextSkill = value;
                battleController.UpdateBossSkillIcon(this, nextSkill);
            }
        }

        public GameEntity HeroEntity { get; private set; }

        // Associate the unique Id to a cell position this hero controller represents
        public long UniqueId { get; private set; }
        public long HutUniqueId { get; private set; }

        public ObjectViewController heroOVC { get; private set; }

        /// <summary>
        /// HeroTarding system
        /// </summary>

        public HeroController TargetHero
        {
            // When there is no target or the target is dead, this asks the targeting controller to
            // refresh targets for this side. It then returns the field as it stands after that
            // call.
            get
            {
                if (targetHero == null || targetHero.HeroState == States.OldBattleHeroDead.BATTLE_HERO_DEAD)
                {
                    battleController.battleTargetingController.RefreshTargets(BattleSide);
                }

                return targetHero;
            }
            set
            {
                targetHero = value;
            }
        }

        public OldBattleSlot TargetSlot
        {
            get
            {
                return targetSlot;
            }
            set
            {
                targetSlot = value;
            }
        }

        public float CampaignMod
        {
            get
            {
                // Player heroes, and fights with no member to attack, are unscaled. Enemies take
                // the member's difficultyMod: for example, 1.5 turns a maxHP of 200 into a
                // MaxHealth of 300.
                if (battleController.memberToAttack == null || BattleSide == BattleSide.PLAYER)
                {
                    return 1.0f;
                }
                return battleController.memberToAttack.difficultyMod;
            }
        }

        public string HeroState
        {
            get
            {
                return heroStateMachine.GetCurrStateName();
            }
            set
            {
                // Once the hero is dead, assignments through this property are ignored.
                // OnBattleControllerProcessDead enters the dead state by calling the state machine
                // directly.
                if (HeroState == States.OldBattleHeroDead.BATTLE_HERO_DEAD)
                    return;
                heroStateMachine.SetState(value);
            }
        }
        
        public List<ExpeditionItem> GetAllExpeditionItemsForEffectorId(string effectorId)
        {
            // Matches items whose validEffectorTargets contain the effector id; the result is a
            // new list and is empty when nothing matches.
            return expeditionItems.FindAll(o => o.validEffectorTargets.Contains(effectorId));
        }

        public List<ExpeditionItem> GetAllExpeditionItems()
        {
            return expeditionItems;
        }

        public bool HasSkills()
        {
            return false;
        }

        public Transform Transform
        {
            get { return HeroEntity.transform; }
        }

        public OldBattleContextUIController ContextUI
        {
            get { return this.battleController.contextUIController.GetContextUI<OldBattleContextUIController>(Transform); }
        }

        public bool CanCurrStateTriggerSkill()
        {
            // A hero already running a skill can never start another, whatever its state allows.
            if (currActiveSkill != null)
                return false;
            return heroStateMachine.currentState.CanTriggerSkill();
        }

        /// <summary>
        /// Hero Position
        /// </summary>
        /// <param name="worldPos"></param>

        public void SetPosition(Vector3 worldPos)
        {
            HeroEntity.transform.position = worldPos;
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// 
        public void Init(long uniqueId, string id, BattleSide battleSide, OldBattleSlot slot, OldBattleFXController battleFxController, ActionController actionController, CombatData combatData)
        {
            // HutUniqueId keeps the passed id, while LoadCombatantPrefab may replace UniqueId for
            // enemy heroes.
            UniqueId = uniqueId;
            HutUniqueId = uniqueId;
            this.combatData = combatData;

            BattleSide = battleSide;

            // Links both ways: the slot points at this hero, and TargetSlot points at the slot.
            slot.occupant = this;
            TargetSlot = slot;

            // Stats must exist before LoadCombatantPrefab, because that method sets health from
            // heroStats and MaxHealth.
            heroStats = new HeroStats();

            this.battleFxController = battleFxController;
            // actionController and combatData are set before the prefab loads. If the starting
            // health there comes out at zero, SetHealth already plays the death audio through
            // them.
            this.actionController = actionController;

            LoadCombatantPrefab(id, slot);

            CreateSkills(combatData.skill);
            // skills available to this hero
            activeSkills = availableSkills.FindAll(o => !o.IsBaseAttack());

            this.actionController = actionController;

            if (BattleSide == BattleSide.PLAYER)
            {
                // play hero's onDeploySound
                actionController.HandleAction(combatData.onDeployAudioAction, null, null);
            }
            // Runs after LoadCombatantPrefab, which assigns heroAnimator; before that, animation
            // calls do nothing.
            PlayAnimationTrigger("Cancel"); //Always clear each character to cancel out of random start positions
            ObjectDataVo = dataProvider.GetObject(id);
            // Goes through the HeroState guard, so a hero that died while loading stays dead.
            HeroState = "BattleHeroIdle";
        }

        public bool IsDungeonBoss()
        {
            // Both checks read battleController.memberToAttack without a null test, unlike
            // CampaignMod.
            return BattleSide == BattleSide.ENEMY && battleController.memberToAttack.IsDungeon();
        }

        public bool IsInDungeon()
        {
            return battleController.memberToAttack.IsDungeon();
        }
        public bool IsSagaCampaignEnemy()
        {
            return BattleSide == BattleSide.ENEMY && battleController.memberToAttack.IsSagaCampaign();
           
        }

        public bool IsInSagaCampaign()
        {
            return battleController.memberToAttack.IsSagaCampaign();
        }

        /// <summary>
        /// The Dead bool is still cleared after the entity is gone, because heroAnimator keeps its
        /// reference. Every skill in availableSkills is then disposed.
        /// </summary>
        public void Dispose()
        {
            //Destroy prefab of the hero
            objectFactory.DestroyGameEntity(HeroEntity, true);
            HeroEntity = null;
            SetAnimationBool("Dead", false);

            foreach (Skill skill in availableSkills)
            {
                skill.Dispose();
            }
        }

        public void AddEffector(Effector effector, bool fromAlly)
        {
            // Equality goes through List.Contains, so adding the same instance twice is ignored.
            if (appliedEffectors.Contains(effector))
                return;

            appliedEffectors.Add(effector);

            // UI Updates if the effector have a CC timer on them.
            if (effector.effectorData.duration >= 1)
            {
                ContextUI.battleEffectorUIController.AddEffector(effector, fromAlly);
            }
        }

        public void RemoveEffector(Effector effector)
        {
            if (!appliedEffectors.Contains(effector))
                return;

            // The UI removal is called whatever the effector's duration, so effectors that never
            // got a UI entry are passed to it as well.
            appliedEffectors.Remove(effector);

            ContextUI.battleEffectorUIController.RemoveEffector(effector);
        }

        public int GetNumEffectorsWithID(string id)
        {
           // Counts by effectorData.id, whereas HasEffectorWithIdApplied and its neighbours match
           // through the effector's own CompareTo.
           return appliedEffectors.FindAll(o => o.effectorData.id == id).Count;
        }

        // Generate skills form the data available to the hero
        private void CreateSkills(List<string> skills)
        {
        }

        public Skill GetSkillById(string skillId)
        {
            return availableSkills.Find(o => o.GetSkillId() == skillId);
        }

        private Skill CreateNewSkillInstance(string skillId)
        {
            return null;
        }

        public bool CanSkillBeTriggered(string skillId)
        {
            // The first skill with this id decides the answer; when no skill has the id, the
            // result is false.
            foreach (Skill skill in availableSkills)
            {
                if (skill.GetSkillId() == skillId)
                    return skill.CanExecute();
            } return false;
        }

        // This can get called either when state changes. 
        // Handles skill execution change only
        public void TriggerCurrSkill(string skillId)
        {
            // The hero's skill with this id becomes the active skill;
            // an id the hero has no skill for starts nothing.
            currActiveSkill = GetSkillById(skillId);

            if (currActiveSkill == null)
                return;

            if (currActiveSkill != null)
            {
                currActiveSkill.OnEnter();// Kick Start Execution   
            }
        }

        public bool HasEnoughManaToTriggerSkill(string skillId) {
            Skill skill = GetSkillById(skillId);
            // Each side draws from its own pool. For example, with a cost of 30 and a player mana
            // of 25, a player hero gets false.
            float currMana = BattleSide == BattleSide.PLAYER ? battleController.playerBattleMana : battleController.opponentBattleMana;
            // A missing skill gives false before its cost is ever read.
            return skill != null && (currMana >= skill.GetManaCost());
            
        }
        
        public void ConsumeManaForSkill(string skillId) {
            // Mana is taken only when the pool covers the full cost; otherwise nothing is spent
            // and nothing is reported.
            if (HasEnoughManaToTriggerSkill(skillId)) {
                Skill skill = GetSkillById(skillId);
                battleController.ConsumeMana(skill.GetManaCost(), BattleSide);
            }
        }
        private bool GetSkillActiveById(string skillId)
        {
            if (currActiveSkill == null)
                return false;
            return currActiveSkill.GetSkillId() == skillId; ;
        }

        private Skill GetBaseAttack()
        {
            return availableSkills.Find(o => o.IsBaseAttack());
        }

        // Game mode controlled heroes can provide different update conditions conditions.
        public void OnUpdate()
        {       
            // A paused hero skips everything here, including effector timers and the current
            // state's update.
            if (heroPaused)
                return;

            // A base attack started here has OnEnter called before the skill loop below, so it
            // gets its first OnUpdate in the same frame.
            DoBaseAttackUpdate();
            
            //Update active skills
            int totalAvailableskills = availableSkills.Count;

            // Walks the skills from the last index down to zero.
            while (totalAvailableskills-- > 0)
            {
                Skill skill = availableSkills[totalAvailableskills];
                skill.OnUpdate();
            }
            
            int totalEffectorsApplied = appliedEffectors.Count;

            // Goes backwards so that removing the current effector only shifts entries that have
            // already been visited. For example, with three effectors, removing index 2 leaves
            // indices 1 and 0 in place.
            while (totalEffectorsApplied-- > 0)
            {
                Effector effector = appliedEffectors[totalEffectorsApplied];
                effector.OnUpdate();
              
                // An effector is ended and dropped only when both its own run and its skill are
                // complete. OnEnd runs before the removal.
                if (effector.IsComplete && effector.IsSkillComplete)
                {
                    effector.OnEnd();
                    appliedEffectors.Remove(effector);
                }
            }

            // The state machine's current state updates last, after skills and effectors have
            // changed this frame.
            heroStateMachine.currentState.OnUpdate();
        }

        private void DoBaseAttackUpdate()
        {
            // The battle controller decides first whether any skill may start.
            if (battleController.CanTriggerSkill())
            {
                Skill baseSkill = GetBaseAttack();
                // The conditions are checked in order, and TargetHero comes last. Its getter may
                // ask for new targets, so that request is made only when every other check has
                // passed.
                if (currActiveSkill == null &&
                    baseSkill != null &&
                    baseSkill.CanExecute() &&
                    baseSkill.NextAttackTime <= 0 &&
                    CanCurrStateTriggerSkill() &&
                    !GetSkillActiveById(baseSkill.GetSkillId()) &&
                    TargetHero != null && TargetHero.HeroState != States.OldBattleHeroDead.BATTLE_HERO_DEAD
                    )
                {
                    TriggerCurrSkill(baseSkill.GetSkillId());
                    Framework.Logger.GGLogger.GetLogWriter("Global").Info(heroStateMachine.currentState.GetName() + " " + baseSkill.GetSkillId());
                }
            }
        }

        //OnUpdatePaused is called on paused battles.
        //Handles specific updates for resuming battle
        public void OnUpdatePaused()
        {
            if (currActiveSkill == null)
                return;

            // Only the running skill gets paused-time updates; idle heroes and effectors do
            // nothing here.
            currActiveSkill.OnUpdatePaused();
        }

        //Canceling hero actions
        //Called during battle forfeit.
        public void CancelSkillExecution()
        {
            if (currActiveSkill == null)
                return;
            //Attempt to cancel the task
            if (currActiveSkill.CanCancelSkill())
            {
                currActiveSkill.OnCancel();
            }
            PlayAnimationTrigger("Cancel");
        }

        public void KillAllActiveSkills()
        {
            if (currActiveSkill != null)
            {
                // Stops only the current skill; other skills in availableSkills are left alone.
                currActiveSkill.KillSkillExecution();
            }
        }

        private void CleanupCompleteSkills()
        {
            // Skill Cleanup 
            if (currActiveSkill != null && currActiveSkill.state == SkillState.ENDED)
            {
                battleController.OnSkillFinished(BattleSide, currActiveSkill);
                currActiveSkill.OnCleanUp();
                currActiveSkill = null;
            }
        }

        /// <summary>
        /// VIEWOBJECTS AND ANIMATIONS
        /// MONOBEHAVIOUR MANAGEMENT
        /// </summary>
        /// <param name="id"></param>
         
        // This shouldn't be loaded at runtime
        private void LoadCombatantPrefab(string id, OldBattleSlot slot)
        {
            // Builds the hero's grid entity from object data for this id and marks it excluded
            // from saves.
            ObjectDataVO data = dataProvider.GetObject(id);
            HeroEntity = objectFactory.CreateGridEntity(data, null, false, null);
            if (BattleSide == BattleSide.ENEMY)
                UniqueId = HeroEntity.gameObject.uniqueId; //Temp for an issue with view and GameEntity stuff

            // Lets the view's event component reach this controller.
            HeroEntity.viewObject.GetComponent<HeroEventController>().HeroController = this;
            OldBattleResolverController.InitHero(this, battleController.memberToAttack);

            // The state machine comes from the entity, so HeroState and the skill checks depend on
            // this line having run.
            heroStateMachine = HeroEntity.state.stateMachine;
            heroOVC = HeroEntity.viewObject.GetComponent<ObjectViewController>();

            HeroEntity.gameObject.excludeFromSave = true;

            // Associate each character with a cell
            SetPosition(slot.transform.position);
            // Get fully health before start of battle
            SetHealth(heroStats.currHP * CampaignMod);
            
            // trigger ready event which transition from entry to idle state
            heroStateMachine.SetState("BattleHeroReady");
            // The animator is looked up last, so the animation helpers are no-ops during loading.
            heroAnimator = HeroEntity.viewObject.GetComponentInChildren<Animator>();
        }

      

        public void ClearAllAnimBools()
        {
            // Dead is not cleared here, so a dead hero keeps its death pose.
            SetAnimationBool("Move", false);
            SetAnimationBool("Victory", false);
            SetAnimationBool("Attack", false);
            SetAnimationBool("Special", false);
        }

        // Set's the  the current health of this hero.
        // This fires the healthChanged events which will trigger UI Updates 
        // if this hero's currenthealth is different
        public void SetHealth(float health)
        {
            // The early return leaves currHealth as it was, so the hero keeps its previous health.
            if (battleController.IsTutorial && health <= 0 && BattleSide == BattleSide.PLAYER) //Tutorial mode heroes aren't defeatable currently
                return;
            currHealth = health;

            // Cap the range between 0 and maxHealth
            currHealth = Mathf.Clamp(currHealth, 0, MaxHealth);

            //// Process dead
            if (currHealth <= 0)
            {
                battleController.OnHeroDied(this);
                actionController.HandleAction(combatData.onDeathAudioAction, null, null);
            }

            // Every call refreshes the health display for all combatants, whether or not the value
            // changed.
            battleController.UpdateAllCombatantHealth();
        }

        public void OnHeroEffectorTick(Effector effector)
        {
            battleController.OnHeroEffectorTick(effector);
        }

        internal void ForceKill()
        {     
            // Unlike SetHealth, this is not blocked for player heroes in tutorial mode.
            currHealth = 0;
            currHealth = Mathf.Clamp(currHealth, 0, MaxHealth);

            if (currHealth <= 0)
            {
                battleController.OnHeroDied(this);
                actionController.HandleAction(combatData.onDeathAudioAction, null, null);
            }

            battleController.UpdateAllCombatantHealth();
        }

        public float MaxHealth
        {
            // Recomputed on every read, so changes to maxHP or the difficulty apply at once.
            get { return heroStats.maxHP * CampaignMod; }
        }

        // Battle Controller notifies hero to kill all effectors
        // Behaviors operations while dying
        public void OnBattleControllerProcessDead()
        {
            // Effectors are cancelled and the skill is stopped before the state switch. The state
            // is set on the machine directly, which the HeroState guard would otherwise block only
            // for a hero already dead.
            EndAllEffectors();
            KillAllActiveSkills();
            heroStateMachine.SetState("BattleHeroDead");
            ClearAllAnimBools();
            SetAnimationBool ("Dead", true);
        }


        private void EndAllEffectors()
        {
            int totalEffectorsApplied = appliedEffectors.Count;

            // If this hero dies, removed all effectors.
            while (totalEffectorsApplied-- > 0)
            {
                Effector effector = appliedEffectors[totalEffectorsApplied];
                effector.OnCancel();
            }
        }
        // Get current health
        public float GetHealth()
        {
            return currHealth;
        }
        
        public float GetPercentageHealth()
        {
            // For example, 75 health out of a MaxHealth of 300 gives 0.25.
            return currHealth / MaxHealth;
        }

        // Triggered when we receive a skill finished from the cooldown controller
        internal void OnSkillFinished(Skill skill)
        {
        }

        // Animation managment
        public void PlayAnimationTrigger(string animationName)
        {
            // All animation helpers do nothing until LoadCombatantPrefab has found an Animator.
            if (this.heroAnimator == null)
                return;

            this.heroAnimator.SetTrigger(animationName);
        }

        public void ResetAnimationTrigger(string animationName)
        {
            if (this.heroAnimator == null)
                return;

            this.heroAnimator.ResetTrigger(animationName);
        }

        public void SetAnimationBool(string animationName, bool state)
        {
            if (this.heroAnimator == null)
                return;

            heroAnimator.SetBool(animationName, state);
        }

        public void PlayAnimation(string animationName)
        {
            if (this.heroAnimator == null)
                return;

            heroAnimator.Play(animationName);
        }

        public Vector3 GetEffectAnchorPosition(string anchorPoint)
        {
            // Once Dispose has cleared the entity, anchor lookups return the world origin.
            if (HeroEntity == null)
            {
                return Vector3.zero;
            }

            return heroOVC.GetAnchorPointPosition(anchorPoint);
        }

        // Called to pause battle.
        public void SetPauseHero(bool pause)
        {
            // A speed of 0 freezes the animation, and heroPaused makes OnUpdate return early; a
            // speed of 1 resumes both.
            heroAnimator.speed = (pause) ? 0 : 1;
            heroPaused = pause;
        }

        // Animation Events set to base skill execution
        public void OnExecutionEvent()
        {
            if (currActiveSkill == null)
                return;

            // Animation events reach only the skill in progress and are ignored while idle.
            currActiveSkill.OnExecutionEvent();
        }

        public void OnBaseAttackTargetEffect()
        {

            // Targets the base attack directly, whether or not it is the current skill.
            GetBaseAttack().OnTargetEvent();
        }


        public void OnTargetEffect()
        {
            if (currActiveSkill == null)
                return;

            // The skill handles its target event first; then the battle controller is told which
            // skill hit.
            currActiveSkill.OnTargetEvent();
            battleController.OnTargetEffectEvent(BattleSide, currActiveSkill);
        }

        public void OnBattlePauseEnd()
        {
            if (currActiveSkill == null)
                return;

            currActiveSkill.OnBattlePauseEnd();
        }

        public void OnHeroDied(HeroController heroController)
        {
            // Every hero may be told about any death; only the hero that died notifies its own
            // effectors and current skill.
            if (heroController == this)
            {
                foreach (Effector effector in appliedEffectors)
                {
                    effector.OnTargetHeroDied();
                }

                if (currActiveSkill != null)
                {
                    currActiveSkill.OnHeroDied();
                }
            }
        }

       

        public void OnHeroDiedAnimEvent()
        {
        }

        // Hero Anim Events SkillExecution Event Cleanup
        public void OnSkillEndEvent(SkillType type)
        {

            // Ignore ending of additive animations
            if (currActiveSkill != null &&
                type == SkillType.ASSISTIVE &&
                !currActiveSkill.IsBaseAttack())
                return;

            // For a special skill, the base attack is also exited and cleaned up, so both return
            // to rest together. Animation bools are cleared and idle is requested even when no
            // skill was running.
            if (currActiveSkill != null)
            {
                currActiveSkill.OnExit();
                battleController.OnSkillFinished(BattleSide, currActiveSkill);
                currActiveSkill.OnCleanUp();

                if (currActiveSkill.IsBaseAttack() == false)
                {
                    Skill skill = GetBaseAttack();
                    if (skill != null)
                    {
                        skill.OnExit();
                        skill.OnCleanUp();
                    }
                }

                currActiveSkill = null;
            }

            ClearAllAnimBools();
            HeroState = "BattleHeroIdle";
        }

        public bool HasEffectorWithIdApplied(string id)
        {
            // True when at least one applied effector compares equal to the id.
            return appliedEffectors.FindAll(o => o.CompareTo(id) == 0).Count > 0;
        }

        public Effector GetEffectorWithId(string id)
        {
            return appliedEffectors.Find(o => o.CompareTo(id) == 0);
        }

        public bool RemoveEffectorWithId(string id)
        {
            // Removes only the first matching effector, and does not touch the UI as
            // RemoveEffector does. Returns whether anything was removed.
            Effector effector = appliedEffectors.Find(o => o.CompareTo(id) == 0);

            if (effector != null)
                return appliedEffectors.Remove(effector);

            return false;
        }

        public bool HasSkillTypeApplied(Skill skill)
        {
            // True when any applied effector's data id is one of the effector types the given
            // skill reports.
            return appliedEffectors.FindAll(e => skill.HasEffectorType(e.effectorData.id)).Count > 0;
        }

        public void OnBattleStart()
        {
            foreach (Skill skill in availableSkills)
            {
                skill.OnBattleStart();
            }
        }

        public List<HeroController> GetAllAffectedByCurrSkill()
        {
            // Always returns a new list, which is empty when no skill is running.
            List<HeroController> baseAttackAffector = new List<HeroController>();

            if (currActiveSkill == null)
            {
                return baseAttackAffector;
            }

            baseAttackAffector.AddRange(currActiveSkill.GetAllAffectedBySkill());

            return baseAttackAffector;
        }

        public bool HasActiveSkillId(string skillId)
        {
            if (currActiveSkill != null && currActiveSkill.GetSkillId() == skillId)
                return true;

            return false;
        }

        public bool IsActiveSkillBaseAttack(string skillId)
        {
            // Compares the id with the base attack's id whether or not that attack is running.
            return GetBaseAttack().GetSkillId() == skillId;
        }

        public bool GetHasCurrActiveSkill()
        {
            return (currActiveSkill != null);
        }

        // Allows Skill to override current mana consumption. Only applies to player skills
        public float GetManaForCurrActiveSkill()
        {
            return 0;
        }

        #region Effector Calculations
        // Manually caching important values here for better performance
        private List<Effector> GetAllEffectorsByType(string klassName)
        {
            List<Effector> foundEffectors = new List<Effector>();
            // The class name is appended to this namespace prefix, so "Shield" resolves to
            // BrataRen.MergeKingdom.Battle.Effectors.Shield.
            string baseEffectorName = "BrataRen.MergeKingdom.Battle.Effectors.";
            string combinedString = baseEffectorName + klassName;

            Type effectType = Type.GetType(combinedString);

            if (effectType == null)
            {
                Framework.Logger.GGLogger.GetLogWriter("Global").Fatal($"Warning: CreateEffectors couldn't find effector with ID: {combinedString}");
                return null;
            }

            foreach (Effector eff in appliedEffectors)
            {
                // Exact type match, so subclasses of the requested effector type are not included.
                if (eff.GetType() == effectType)
                {
                    foundEffectors.Add(eff);
                }
            }

            return foundEffectors;
        }

        public float GetAllBaseAttackSpeedBuffs(ref float modAmount)
        {
            // Starts at 1 and adds each effector's percentage divided by 100. For example, buffs
            // of 20 and 10 give 1.3. modAmount is passed through every effector in turn by
            // reference.
            float total = 1.0f;

            foreach (Effector effector in appliedEffectors)
            {
                total += ((effector.GetBaseAttackSpeedBuff(ref modAmount))) / 100.0f;
            }

            return total;
        }


        public float GetAllBaseAttackDamageBuffs()
        {
            // Same form as the speed total: 1 plus the sum of percentages over 100, so 15 and 5
            // give 1.2.
            float total = 1.0f;
            foreach (Effector effector in appliedEffectors)
            {
                total += (effector.GetBaseAttackDamageBuff()) / 100.0f;
            }
            return total;
        }

        public float GetAllHealthDrainPerAttack(ref float modAmount)
        {
            // Starts at 0, so with no effectors there is no drain. A drain of 25 gives 0.25.
            float total = 0;

            foreach (Effector effector in appliedEffectors)
            {
                total += effector.GetHealthDrain(ref modAmount)/100.0f;
            }

            return total;
        }

        public float GetAllDamageModifiers()
        {
            // Only effectors whose exact type is DamageModifier count; each percentage is added to
            // 1 after dividing by 100.
            List<Effector> activeEnumerator = GetAllEffectorsByType("DamageModifier");
            float total = 1.0f;

            foreach (Effector effector in activeEnumerator)
            {
                total += (effector.GetDamageModifier()) / 100.0f;
            }

            return total;
        }

        public float GetAllShieldDamageModifiers(float damage)
        {
            List<Effector> activeEnumerator = GetAllEffectorsByType("Shield");
            float total = 0.0f;

            foreach (Effector effector in activeEnumerator)
            {
                total += effector.GetShieldDamageMod(damage);
            }

            // Shield reductions are summed and capped to the range 0 to 1. For example, 0.6 and
            // 0.7 give 1.
            return Mathf.Clamp(total, 0, 1);
        }

        public float GetTotalShieldPower()
        {
            List<Effector> activeEnumerator = GetAllEffectorsByType("Shield");
            // Starts at 1 and adds each Shield effector's power as is, with no division.
            float total = 1.0f;

            foreach (Effector effector in activeEnumerator)
            {
                total += effector.GetShieldPower();
            }

            return total;
        }

        public float GetMaxShieldPower()
        {
            List<Effector> activeEnumerator = GetAllEffectorsByType("Shield");
            float total = 1.0f;

            foreach (Effector effector in activeEnumerator)
            {
                total += effector.GetMaxShieldPower();
            }

            return total;
        }
        #endregion
    }
}
