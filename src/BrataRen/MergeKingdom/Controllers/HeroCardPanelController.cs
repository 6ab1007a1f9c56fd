/*
 * Drives the "hero_card" panel for the hero that other code has stored under "game.ui.hero.id" in
 * the shared UI data context. ShowHeroStats reads that entity, looks up its level, star-stone,
 * gear and skill data through the DataProvider, and writes the results back into the context as
 * bindings for the view. The buttons change the same entity: promote spends hero stones to raise
 * the star level, levelCap spawns the next-level hero in place of the current one, and the three
 * gear buttons either unequip a slot, fill it or open crafting. After a change, each handler
 * rebinds the stats and refreshes the total-power HUD, and both promotions save combat data.
 */
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.MergeKingdom.Battle;
using BrataRen.MergeKingdom.Components;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Tracker;
using BrataRen.MergeKingdom.UI.Context;
using BrataRen.MergeKingdom.UI.Controller;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    public class HeroCardPanelController :IGramGUIController
    {
        GramGUI gramGUI;
        DataProvider dataProvider;
        GramGUIPanelView panelView;
        PersistenceManager persistenceManager;
        ActionController actionController;
        WorldController worldController;
        CraftingPanelController craftingPanelController;
        ObjectFactory objectFactory;
        TotalPowerIndicatorHUDController totalPowerIndicatorHudController;

        /// <summary>
        /// Owns its own node system instance, used here to pop this panel and to push the gear
        /// explanation and crafting popups.
        /// </summary>
        GUINodeSystem guiNodeSystem = new GUINodeSystem();

        /// <summary>
        /// Reloaded from the context on every stats refresh and promotion; the code shown here only
        /// writes it.
        /// </summary>
        long uniqueId = -1;

        /// <summary>
        /// Collaborators come from the constructor, while GramGUI, DataProvider and ObjectFactory
        /// come from the ServiceLocator. Slot indices 0, 1 and 2 are bound to the weapon, body and
        /// accessory buttons, and UnequipItem uses the same indices to address gearSlots.
        /// </summary>
        public HeroCardPanelController(PersistenceManager persistenceManager, ActionController actionController, WorldController worldController, CraftingPanelController craftingPanelController, TotalPowerIndicatorHUDController totalPowerIndicatorHudController)
        {
            this.totalPowerIndicatorHudController = totalPowerIndicatorHudController;
            this.craftingPanelController = craftingPanelController;
            this.worldController = worldController;
            gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
            panelView = gramGUI.GetPanelView("hero_card");
            panelView.AssignController (this);
            
            panelView.GetView<GramGUIButtonView>("close").AddListener(Close);
            panelView.GetView<GramGUIButtonView>("promote").AddListener(IncreaseHeroStarLevel);
            panelView.GetView<GramGUIButtonView>("levelCap").AddListener(IncreaseHeroPromotionLevel);
            panelView.GetView<GramGUIButtonView>("weapon").AddListener(()=> {UnequipItem(0);});
            panelView.GetView<GramGUIButtonView>("body").AddListener(()=> {UnequipItem(1);});
            panelView.GetView<GramGUIButtonView>("accessory").AddListener(()=> {UnequipItem(2);});
            this.persistenceManager = persistenceManager;
            this.actionController = actionController;
        }

        /// <summary>
        /// OnDisappear is empty, so a refresh re-triggers the start animation and rebinds every
        /// value.
        /// </summary>
        public override void OnRefresh()
        {
            OnAppear();
            OnDisappear();
        }

        /// <summary>
        /// The Animator is optional, but the stats are always rebound.
        /// </summary>
        public override void OnAppear()
        {
            Animator animator = panelView.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetTrigger("start");
            }
            ShowHeroStats();
        }

        void ShowHeroStats()
        {
            // The hero type id is the hut's harvestersId when the entity has a hut, and otherwise
            // its own object id. Object data and combat data are both keyed by it.
            GameEntity heroEntity = UIDataContext.instance.GetValue<GameEntity>("game.ui.hero.id");
            uniqueId = UIDataContext.instance.GetValue<long>("game.ui.hero.uniqueId");
            string heroType = heroEntity.hasHut ? heroEntity.hut.harvestersId : heroEntity.gameObject.id;

            ObjectDataVO heroObjectData = dataProvider.GetObject(heroType);
            CombatData combatData = dataProvider.GetCombatData(heroType);

            // skill[1] is shown as the hero's skill and skill[0] supplies the attack speed further
            // down, so a hero with fewer than two entries closes the panel before binding
            // anything.
            if(combatData.skill.Count < 2)
            {
                Close();
                return;
            }

            HeroSkillData skill = dataProvider.GetHeroSkillData(combatData.skill[1]);
            UIDataContext.instance.SetValue("game.ui.hero.imagePath",heroObjectData.imagePath,false);
            UIDataContext.instance.SetValue("game.ui.hero.displayName",heroObjectData.displayName,false);
            HeroLevelData dataOfCurrentLevel = dataProvider.GetHeroLevelData(heroEntity.heroLevel.experience);
            HeroLevelData lastLevelExpInfo = dataProvider.GetHeroLevelData(dataOfCurrentLevel.level - 1);
            // Experience is shown relative to the previous level entry. For example, with a
            // previous exp of 100, a current exp of 250 and a hero exp of 180, this gives
            // "80/150". When there is no previous entry, the raw totals are used.
            float expFromLastLevel = lastLevelExpInfo != null ? heroEntity.heroLevel.experience - lastLevelExpInfo.exp : heroEntity.heroLevel.experience;
            float expRequiredForNextLevel = lastLevelExpInfo != null ? dataOfCurrentLevel.exp - lastLevelExpInfo.exp : dataOfCurrentLevel.exp;

            HeroLevelData dataOfCurrentCap = null;
            // Under the older experience system the cap comes from the hero's own nextLevelCap.
            // Otherwise it follows the player level used for the UI.
            if (dataProvider.GetIsPre_1_29_0_ExperienceSystem())
            {
                dataOfCurrentCap = dataProvider.GetHeroLevelDataByLevel(heroEntity.heroLevel.nextLevelCap);
            }
            else
            {
                dataOfCurrentCap = dataProvider.GetHeroLevelDataByLevel(dataProvider.GetPlayerLevelForUI());
            }

            bool levelMax = dataOfCurrentLevel.level >= dataOfCurrentCap.level;

            ObjectDataVO dataForCurrentLevelPostPromotion = dataProvider.GetObjectOfTypeAndLevel(heroEntity.gameObject.type, heroEntity.gameObject.level + 1);
            UIDataContext.instance.SetValue("game.ui.hero.level", dataOfCurrentLevel.level,false);
            UIDataContext.instance.SetValue("game.ui.hero.levelCap", string.Format("/{0}", dataOfCurrentCap.level),false);
            // "current cap" is shown when a next-level object of the same type exists, so further
            // promotion is possible. "max" is shown when none exists. Either caption replaces the
            // exp text only once the level reaches the cap.
            string caption = dataForCurrentLevelPostPromotion != null ? "current cap" : "max";
            string herolevel = levelMax ? caption : string.Format("{0}/{1}", expFromLastLevel, expRequiredForNextLevel);
            UIDataContext.instance.SetValue("game.ui.hero.experience", herolevel,false);
            HeroLevelData lastLevelInfo = dataProvider.GetHeroLevelData(dataOfCurrentLevel.level - 1);
            float expPrevLevel = lastLevelInfo != null ? lastLevelInfo.exp : 0f;
            // Gives the fill fraction within the current level: with the figures above, (180 -
            // 100) / (250 - 100) is about 0.53. Unlike the stone bar below, this value is not
            // clamped.
            float xpFill = (heroEntity.heroLevel.experience - expPrevLevel) / (dataOfCurrentLevel.exp - expPrevLevel);
            UIDataContext.instance.SetValue("game.ui.hero.experience.bar", xpFill, false);
            // Each skill field has its own fallback when no skill data is found.
            UIDataContext.instance.SetValue("game.ui.hero.skillImage", skill != null ? skill.iconPathPlayer : null,false);
            UIDataContext.instance.SetValue("game.ui.hero.skillName", skill != null ? skill.displayName : "No skill",false);
            UIDataContext.instance.SetValue("game.ui.hero.skillDescription", skill != null ? skill.description : string.Empty, false);
            UIDataContext.instance.SetValue("game.ui.hero.manaCost", skill != null ? skill.manaCost : 0, false);

            PlayerData playerData = dataProvider.GetData("playerData",(PlayerData)null);
            StarLevelData dataOfCurrentStarLevel = dataProvider.GetStarLevelData(heroEntity.heroLevel.starLevel);
            StarLevelData dataOfNextStarLevel = dataProvider.GetStarLevelData(heroEntity.heroLevel.starLevel + 1);
            // The player's stone entry is matched by the hero's rootStoneId. Its amount and
            // stoneId are then read without a null check.
            CummulativeHeroStone heroStone = playerData.cummulativeHeroStones.Find(c => c.stoneId == heroObjectData.rootStoneId);

            UIDataContext.instance.SetValue("game.ui.hero.starLevel",heroEntity.heroLevel.starLevel,false);

            ObjectDataVO roothero = dataProvider.GetObject(heroStone.stoneId);
            // Progress is measured against the next star level's requirement, or against the
            // current one at the top star. For example, 30 stones against 50 required gives 0.6,
            // while 80 stones is clamped to 1.
            float heroStoneFill = (float)heroStone.amount / (dataOfNextStarLevel != null ? dataOfNextStarLevel.stonesReq : dataOfCurrentStarLevel.stonesReq);
            heroStoneFill = Mathf.Clamp01 (heroStoneFill);
            UIDataContext.instance.SetValue("game.ui.hero.heroStone.bar", heroStoneFill, false);
            UIDataContext.instance.SetValue("game.ui.hero.stoneImage", roothero.imagePath, false);
            UIDataContext.instance.SetValue("game.ui.hero.stoneAmount", string.Format("{0}/{1}", heroStone.amount, dataOfNextStarLevel != null ? dataOfNextStarLevel.stonesReq : dataOfCurrentStarLevel.stonesReq), false);
            // Enabled only when a next star level exists and enough stones are held, which is the
            // same test IncreaseHeroStarLevel applies before acting.
            UIDataContext.instance.SetValue("game.ui.hero.stoneEnable", dataOfNextStarLevel!=null? heroStone.amount>= dataOfNextStarLevel.stonesReq : false, false);

            // Holds every slot's gear id in slot order, including empty slots, and feeds both the
            // stats and the power calculation.
            List<string> gearsId = heroEntity.gearHolder.gearSlots.Select(g => g.gearId).ToList();

            HeroStats heroStats = dataProvider.CalculateHeroStats(heroObjectData.objectType, heroEntity.heroLevel.experience, heroEntity.heroLevel.promotionLevel, heroEntity.heroLevel.starLevel, gearsId);
            
            // Slot bindings are keyed by position, as "game.ui.hero.{index}.*", and matched to
            // promotionReqGear at the same index.
            int index = 0;
            foreach (GearSlot gearSlot in heroEntity.gearHolder.gearSlots)
            {
                ObjectDataVO objectData = dataProvider.GetObject(gearSlot.gearId);
                string imageBindName = "game.ui.hero." + index + ".image";
                string levelBingName = "game.ui.hero." + index + ".level";
                string equippedBindName = "game.ui.hero." + index + ".equipped";
                string requiredImageBindName = "game.ui.hero." + index + ".requiredImage";
                string requiredExistsBindName = "game.ui.hero." + index + ".requiredExists";
                string stateBindName = "game.ui.hero." + index + ".state";
                string emptyImagePath = dataProvider.GetGearTypeIcon(gearSlot.gearSlotType);
                // Empty when the combat data has no required gear for this index.
                string requiredGearId = (combatData != null && combatData.promotionReqGear.Count > index && !string.IsNullOrEmpty(combatData.promotionReqGear[index])) ? combatData.promotionReqGear[index] : string.Empty;
                bool isRightGear = requiredGearId == gearSlot.gearId;
                // "default" marks a slot whose gear id resolves to no object data. Otherwise the
                // gear is "rightGear" only when it equals the required id. Any equipped gear in a
                // slot with no requirement is therefore "wrongGear", because the empty required id
                // never matches it.
                UIDataContext.instance.SetValue(stateBindName, objectData == null ? "default" : isRightGear ? "rightGear" : "wrongGear", false);
                // True when the required gear is not the one equipped and an entity with that id
                // exists in the scene.
                UIDataContext.instance.SetValue(requiredExistsBindName, !isRightGear && !string.IsNullOrEmpty(requiredGearId) && worldController.GetEntityInScene(requiredGearId, true) != null, false);
                // The image falls back in order: the equipped gear, then the required gear, then
                // the gear-type icon for the slot.
                UIDataContext.instance.SetValue(imageBindName, objectData != null ? objectData.imagePath : (!string.IsNullOrEmpty(requiredGearId) ? dataProvider.GetObject(requiredGearId).imagePath : emptyImagePath), false);
                UIDataContext.instance.SetValue(levelBingName, objectData != null ? objectData.level : -1, false);
                UIDataContext.instance.SetValue(equippedBindName, !(objectData == null), false);
                UIDataContext.instance.SetValue(requiredImageBindName, !string.IsNullOrEmpty(requiredGearId) ? dataProvider.GetObject(requiredGearId).imagePath : emptyImagePath, false);
                index++;
            }

            // Power is computed with the same inputs as heroStats but through its own DataProvider
            // call.
            UIDataContext.instance.SetValue("game.ui.hero.power",dataProvider.GetHeroPower(heroObjectData.objectType, heroEntity.heroLevel.experience,heroEntity.heroLevel.promotionLevel,heroEntity.heroLevel.starLevel,gearsId),false);
            UIDataContext.instance.SetValue("game.ui.hero.attackPower", heroStats.totalFlatDamage, false);
            UIDataContext.instance.SetValue("game.ui.hero.hp", heroStats.maxHP, false);
            HeroSkillData attackSkill = dataProvider.GetHeroSkillData(combatData.skill[0]);
            // Attack speed is shown as the cooldown of the first skill.
            UIDataContext.instance.SetValue("game.ui.hero.attackSpeed", attackSkill.coolDownTime, false);
            // The same next-level lookup that chose the cap caption decides between UPGRADE and
            // MAX and enables the promotion button.
            bool nextLevelDataAvailable = dataProvider.GetObjectOfTypeAndLevel(heroEntity.gameObject.type, heroEntity.gameObject.level + 1) != null;
            UIDataContext.instance.SetValue("game.ui.hero.upgrade.text", nextLevelDataAvailable ? "UPGRADE" : "MAX", false);
            UIDataContext.instance.SetValue("game.ui.hero.promotionLevel",heroEntity.heroLevel.promotionLevel,false);
            UIDataContext.instance.SetValue("game.ui.hero.promotion.enabled",nextLevelDataAvailable,false);
        }

        public override void OnDisappear()
        {
        }

        void Close()
        {
            // Removes the top node from this controller's node system.
            guiNodeSystem.PopNode();
        }

        void IncreaseHeroStarLevel()
        {
            Animator animator = panelView.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetTrigger("promote");
            }
            GameEntity heroEntity = UIDataContext.instance.GetValue<GameEntity>("game.ui.hero.id");
            uniqueId = UIDataContext.instance.GetValue<long>("game.ui.hero.uniqueId");
            string heroType = heroEntity.hasHut ? heroEntity.hut.harvestersId : heroEntity.gameObject.id;
            ObjectDataVO heroObjectData = dataProvider.GetObject(heroType);
            PlayerData playerData = dataProvider.GetData("playerData",(PlayerData)null);
            StarLevelData dataOfNextStarLevel = dataProvider.GetStarLevelData(heroEntity.heroLevel.starLevel + 1);
            CummulativeHeroStone heroStone = playerData.cummulativeHeroStones.Find(c => c.stoneId == heroObjectData.rootStoneId);
            
            // Matches the stoneEnable binding, so nothing changes unless a next star level exists
            // and the stones cover it.
            if (dataOfNextStarLevel != null && heroStone.amount >= dataOfNextStarLevel.stonesReq)
            {
                HeroStats prePromotionStats = dataProvider.CalculateHeroStats(heroObjectData.objectType, heroEntity.heroLevel.experience, heroEntity.heroLevel.promotionLevel, heroEntity.heroLevel.starLevel, heroEntity.gearHolder.gearSlots.Select(g => g.gearId).ToList());
                // The increment has to sit between the two stat calculations so that
                // ShowAddedValue receives the before and after values.
                heroEntity.heroLevel.starLevel++;
                HeroStats postPromotionStats = dataProvider.CalculateHeroStats(heroObjectData.objectType, heroEntity.heroLevel.experience, heroEntity.heroLevel.promotionLevel, heroEntity.heroLevel.starLevel, heroEntity.gearHolder.gearSlots.Select(g => g.gearId).ToList());
                ShowAddedValue(prePromotionStats, postPromotionStats);
                playerData.ConsumeHeroStone(heroObjectData.rootStoneId, dataOfNextStarLevel.stonesReq);
                // The entry is re-read after consumption, so the tracker reports the amount left
                // in the list.
                heroStone = playerData.cummulativeHeroStones.Find(c => c.stoneId == heroObjectData.rootStoneId);

                // Power here uses GetAllGearsId(true) rather than the raw slot list used for the
                // stats above.
                int heroPower = dataProvider.GetHeroPower(heroObjectData.objectType, heroEntity.heroLevel.experience, heroEntity.heroLevel.promotionLevel, heroEntity.heroLevel.starLevel, heroEntity.gearHolder.GetAllGearsId(true));
                GameTracker.TrackHeroStone(dataProvider.GetObject(heroType).objectType, "consume", heroStone.amount,heroEntity.heroLevel.starLevel, heroPower);
                ShowHeroStats();
                totalPowerIndicatorHudController.RefreshTotalPower();

                // Both callbacks only log, so a failed save leaves the in-memory star level and
                // stone count as they are.
                persistenceManager.SavePlayerCombatData(()=>{Debug.Log("Successfully updated combat data");}, (exeption)=>{Debug.LogError("Could not update combat data " + exeption.Message);});
            }
        }

        /// <summary>
        /// Promotion replaces the hero entity with the next-level object of its type, carries over
        /// its progress, and repoints team lists and the UI context at the new hero.
        /// </summary>
        void IncreaseHeroPromotionLevel()
        {
            GameEntity heroEntity = UIDataContext.instance.GetValue<GameEntity>("game.ui.hero.id");
            string hutHarvesterId = heroEntity.hasHut ? heroEntity.hut.harvestersId : heroEntity.gameObject.id;
            uniqueId = UIDataContext.instance.GetValue<long>("game.ui.hero.uniqueId");
            // "Pre" is the next level of the entity's own object type and "Post" is the next level
            // of the harvester's type. The team lists take the "Pre" id, while the dungeon HP
            // entry and the post-promotion stats use "Post".
            ObjectDataVO currentHeroObjectData = dataProvider.GetObject(heroEntity.gameObject.id);
            GameObjectType heroType = dataProvider.GetObject(hutHarvesterId).objectType;
            ObjectDataVO dataForNextLevelPreProm = dataProvider.GetObjectOfTypeAndLevel(currentHeroObjectData.objectType, currentHeroObjectData.level + 1);
            ObjectDataVO dataForNextLevelPostProm = dataProvider.GetObjectOfTypeAndLevel(heroType, currentHeroObjectData.level + 1);
            ObjectDataVO dataForCurrentLevel = dataProvider.GetObjectOfTypeAndLevel(heroType, currentHeroObjectData.level);

            CombatData combatData = dataProvider.GetCombatData(hutHarvesterId);
            // Find returns null only when no required gear id is missing from the gear holder, so
            // an empty requirement list counts as met.
            bool gearRequirementsMet = combatData.promotionReqGear.Find(g => !heroEntity.gearHolder.HasGear(g)) == null;

            // Without a next-level object, the button does nothing.
            if (dataForNextLevelPreProm != null)
            {
                if(!gearRequirementsMet)
                {
                    guiNodeSystem.AddPanelNode("gear_explalation");
                }
                else
                {
                    // Stats before promotion are computed with an empty gear list, and the stats
                    // after promotion with a null list, so the shown gain leaves gear out.
                    HeroStats prePromotionStats = dataProvider.CalculateHeroStats(dataForCurrentLevel.objectType, heroEntity.heroLevel.experience, heroEntity.heroLevel.promotionLevel, heroEntity.heroLevel.starLevel, new List<string>());
                    Animator animator = panelView.GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.SetTrigger("upgrade");
                    }
                    // Progress is copied before the spawn so it can be written onto the new
                    // entity.
                    float experiance = heroEntity.heroLevel.experience;
                    int promotionLevel = heroEntity.heroLevel.promotionLevel;
                    int starLevel = heroEntity.heroLevel.starLevel;
                    PlayerData playerData = dataProvider.GetData("playerData",(PlayerData)null);
                    bool isInTeam = playerData.teamHeroes.Contains(hutHarvesterId);

                    if(isInTeam)
                    {
                        // The old id is swapped in place so the team keeps its order, then the
                        // team is saved. The dungeon team below is swapped the same way but is not
                        // saved here.
                        int index = playerData.teamHeroes.IndexOf (hutHarvesterId);
                        playerData.teamHeroes [index] = dataForNextLevelPreProm.hutHarvesterId;
                        TeamSelectionPanelController.SaveTeam ();
                    }

                    bool isInDungeonTeam = playerData.playerDungeonCampaignData.dungeonTeamHeroes.Contains(hutHarvesterId);
                    if (isInDungeonTeam)
                    {
                        int index = playerData.playerDungeonCampaignData.dungeonTeamHeroes.IndexOf (hutHarvesterId);
                        playerData.playerDungeonCampaignData.dungeonTeamHeroes [index] = dataForNextLevelPreProm.hutHarvesterId;
                    }
                    playerData.UpdateHeroIdForDungeonHp(hutHarvesterId, dataForNextLevelPostProm.hutHarvesterId);
                    // The saga team drops the old id instead of replacing it.
                    playerData.playerSagaCampaignData.sagaTeamHeroes.Remove(hutHarvesterId);

                    // The spawn creates one next-level hero at the current hero's cell, with the
                    // current hero as the trigger and destroyTrigger set.
                    ActionData actionData = new ActionData();
                    actionData.resultId = dataForNextLevelPreProm.id;
                    actionData.resultCount = 1;
                    actionData.destroyTrigger = true;
                    actionData.type = ActionType.SPAWN;
                    List<GameEntity> entities = actionController.HandleAction(actionData, heroEntity.grid.cell, heroEntity, null);

                    // Repointing the context first means the ShowHeroStats call below, and any
                    // later button presses, act on the spawned entity. The first returned entity
                    // is taken as the new hero.
                    UIDataContext.instance.SetValue("game.ui.hero.id",entities [0], false);
                    UIDataContext.instance.SetValue("game.ui.hero.uniqueId",entities [0].gameObject.uniqueId, false);

                    entities [0].heroLevel.experience = experiance;
                    // Example: a hero at promotion level 1 becomes 2, and its next cap is read
                    // from GetHeroLevelCap(2).
                    promotionLevel++;
                    entities [0].heroLevel.promotionLevel = promotionLevel;
                    entities [0].heroLevel.starLevel = starLevel;
                    entities [0].heroLevel.nextLevelCap = dataProvider.GetHeroLevelCap(promotionLevel).level;

                    GameTracker.TrackHeroPromotion(currentHeroObjectData.objectType, promotionLevel, starLevel);
                    ShowHeroStats();
                    totalPowerIndicatorHudController.RefreshTotalPower();

                    HeroStats postPromotionStats = dataProvider.CalculateHeroStats(dataForNextLevelPostProm.objectType, experiance, promotionLevel, starLevel, null);
                    ShowAddedValue(prePromotionStats, postPromotionStats);
                    // This is always true inside this branch, so every completed promotion saves
                    // combat data.
                    if(gearRequirementsMet)
                    {
                        persistenceManager.SavePlayerCombatData(()=>{Debug.Log("Successfully updated combat data");}, (exeption)=>{Debug.LogError("Could not update combat data " + exeption.Message);});
                    }
                }
            }
        }

        /// <summary>
        /// Checks three cases in order: if the slot held gear, that gear is removed and spawned
        /// back into the world. Otherwise an available promotion item is equipped. Otherwise, when
        /// crafting is enabled, crafting opens focused on the slot's required gear. An index past
        /// the slot count does nothing.
        /// </summary>
        void UnequipItem(int index)
        {
            GameEntity heroEntity = UIDataContext.instance.GetValue<GameEntity>("game.ui.hero.id");
            if (heroEntity.gearHolder.gearSlots.Count > index)
            {
                CraftingType gearType = heroEntity.gearHolder.gearSlots [index].gearType;
                // A non-empty return value is a gear id to spawn back into the world.
                string needsPromotionGearId = heroEntity.gearHolder.RemoveGear (gearType);
                // The promotion item is looked up before branching, but it is only used when
                // nothing was removed.
                GameEntity promotionItem = GearEquipExpandedContextUI.GetPromotionItem(heroEntity, index, dataProvider, worldController);

                if (!string.IsNullOrEmpty(needsPromotionGearId))
                {
                    ActionData handleActionData = new ActionData ();
                    handleActionData.resultCount = 1;
                    handleActionData.resultId = needsPromotionGearId;
                    handleActionData.type = ActionType.SPAWN;
                    // The removed gear spawns at the hero's cell and position without destroying
                    // the hero.
                    actionController.HandleAction (handleActionData, heroEntity.grid.cell, heroEntity.GetPosition(), heroEntity);
                    ShowHeroStats ();
                    totalPowerIndicatorHudController.RefreshTotalPower();
                }
                else if (promotionItem != null)
                {
                    GearData gearData = dataProvider.GetGearData(promotionItem.gameObject.id);
                    // The item is equipped only if the hero's level, derived from experience,
                    // meets the gear's minimum level and the holder accepts that gear type.
                    bool heroHasLevel = gearData.minHeroLevel <= dataProvider.GetHeroLevelData(heroEntity.heroLevel.experience).level;
                    bool canEquip = heroEntity.gearHolder.CanEquip(gearData.type);
                    bool canPutGear = heroHasLevel && canEquip;
                    if (canPutGear)
                    {
                        // The id is written straight into the slot and the world entity is
                        // destroyed without going through AddOrReplaceGear.
                        heroEntity.gearHolder.gearSlots [index].gearId = promotionItem.gameObject.id;
                        objectFactory.DestroyGameEntity (promotionItem, false);
                        ShowHeroStats ();
                        totalPowerIndicatorHudController.RefreshTotalPower();
                    }
                }
                else if (dataProvider.IsCraftingEnabled())
                {
                    // The required gear is looked up from the hut's harvester combat data at the
                    // same slot index.
                    CombatData currentHeroCombatData = dataProvider.GetCombatData (heroEntity.hut.harvestersId);
                    if (currentHeroCombatData != null && currentHeroCombatData.promotionReqGear.Count > index && !string.IsNullOrEmpty(currentHeroCombatData.promotionReqGear [index]))
                    {
                        craftingPanelController.FocusOnGear (currentHeroCombatData.promotionReqGear [index]);
                        guiNodeSystem.AddPanelNode ("crafting_panel_popup");
                    }
                }
            }
        }

        /// <summary>
        /// For damage, HP and attack speed, only an increase is shown. For example, 120 going to
        /// 150 gives "+30", while an equal or lower value clears the label to an empty string.
        /// </summary>
        void ShowAddedValue(HeroStats before, HeroStats after)
        {
            string damageAdded = before.totalFlatDamage < after.totalFlatDamage ? string.Format("+{0}", after.totalFlatDamage - before.totalFlatDamage ) : string.Empty;
            UIDataContext.instance.SetValue("game.ui.hero.baseDamage.added",damageAdded,false);
            string hpAdded = before.maxHP < after.maxHP ? string.Format("+{0}", after.maxHP - before.maxHP ) : string.Empty;
            UIDataContext.instance.SetValue("game.ui.hero.hp.added", hpAdded, false);
            string attackSpeedAdded = before.attackSpeed < after.attackSpeed ? string.Format("+{0}", after.attackSpeed - before.attackSpeed) : string.Empty;
            UIDataContext.instance.SetValue("game.ui.hero.attackSpeed.added", attackSpeedAdded, false);
        }
    }
}
