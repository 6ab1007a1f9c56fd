/*
 * The hero quest popup, opened by tapping the quest board. Opening it loads the quest list
 * (UIDataContext.LoadAllHeroQuestsIntoContext); choosing a quest loads the heroes and pedestals for
 * its affinity. Heroes chosen from that list, one for each of the quest's slots at most, are sent on
 * an idle quest with "heroQuestSend": the quest is in progress for its duration, then completed;
 * its heroes are away (left out of the lists) until "heroQuestClaim" spawns the completed quest's
 * loot by the board and makes it idle again. Both are tracked (TrackHeroQuest, with the
 * state as type). As a system it counts the time left of the quests in progress down each frame
 * and, while the popup is open, shows it.
 */
using System.Collections.Generic;
using BrataRen.Framework.DataBinding.UnityComponents;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Helpers;
using BrataRen.MergeKingdom.Tracker;
using Entitas;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.UI.Controller
{
    /// <summary>
    /// Both a GUI controller and an Entitas execute system. The panel-local state (selectedQuest,
    /// team) is reset on each opening, while each quest's progress lives in the player data's
    /// heroQuestObjects and is saved through persistenceManager after every change to it.
    /// </summary>
    public class HeroQuestPanelController : IGramGUIController, IExecuteSystem
    {
        public const string PANEL_ID = "hero_quest_panel_popup";
        /// <summary>
        /// Data context keys that ShowSelectedQuest writes: the quest object's state, its formatted
        /// time left, the team's hero ids, and the team power against the required power.
        /// </summary>
        public const string QUEST_STATE = "ui.game.hero_quest.state";
        public const string QUEST_TIME = "ui.game.hero_quest.time";
        public const string TEAM = "ui.game.hero_quest.team";
        public const string TEAM_POWER = "ui.game.hero_quest.team_power";

        private GramGUIPanelView panelView;
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();
        private DataProvider dataProvider;
        private WorldController worldController;
        private ActionController actionController;
        private PersistenceManager persistenceManager;

        /// <summary>
        /// The quest picked from the list, null until SelectQuest runs and again after each
        /// opening; SendTeam, ClaimReward and ShowSelectedQuest check it before using it.
        /// </summary>
        private HeroQuest selectedQuest;
        /// <summary>
        /// Heroes picked but not yet sent. It is cleared on opening, on choosing a quest and after
        /// sending; only SendTeam turns it into the quest object's heroTypes.
        /// </summary>
        private List<GameEntity> team = new List<GameEntity>();

        public HeroQuestPanelController(WorldController i_worldController, ActionController i_actionController, PersistenceManager i_persistenceManager)
        {
            worldController = i_worldController;
            actionController = i_actionController;
            persistenceManager = i_persistenceManager;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            panelView = ServiceLocator.Instance.GetService<GramGUI>().GetPanelView(PANEL_ID);
            panelView.AssignController(this);
            panelView.GetView<GramGUIButtonView>("close").AddListener(() => guiNodeSystem.PopNode());
            panelView.GetView<GramGUIButtonView>("heroQuestSend").AddListener(SendTeam);
            panelView.GetView<GramGUIButtonView>("heroQuestClaim").AddListener(ClaimReward);
            OnItemClick("heroQuests", SelectQuest);
            OnItemClick("heroQuestHeroes", ChooseHero);
        }

        /// <summary>
        /// Gives each row of a bound list a click handler once its items are created. The handler
        /// receives the row's context path, from which SelectQuest and ChooseHero read fields such
        /// as ".id" or ".uniqueId". itemPath is read when the rows are created, so each button
        /// keeps its own row's path.
        /// </summary>
        private void OnItemClick(string i_listViewId, System.Action<string> i_onClick)
        {
            panelView.GetView(i_listViewId).gameObject.GetComponent<ListComponentBinding>().OnListItemsCreatedEvent += (list) =>
            {
                foreach (ListItemComponentBinding item in list.Items)
                {
                    string itemPath = item.ContextPath;
                    item.GetComponent<Button>().onClick.AddListener(() => i_onClick(itemPath));
                }
            };
        }

        public override void OnRefresh()
        {
        }

        /// <summary>
        /// Each opening starts with no quest chosen and an empty team, clears the hero list and
        /// affinity keys, and then writes the empty quest fields.
        /// </summary>
        public override void OnAppear()
        {
            GameTracker.TrackOpenHeroQuest();
            UIDataContext.LoadAllHeroQuestsIntoContext();
            selectedQuest = null;
            team.Clear();
            UIDataContext.instance.SetValue(UIDataContext.HERO_QUESTS_HEROES_LIST_KEY, string.Empty);
            UIDataContext.instance.SetValue("quest_panel_affinity", string.Empty);
            ShowSelectedQuest();
        }

        public override void OnDisappear()
        {
        }

        /// <summary>
        /// Runs every frame, whether the popup is open or not. For each quest in progress with time
        /// left, it subtracts the frame time; on the frame it reaches zero or below, the time is
        /// clamped to 0, the quest becomes completed and the player data is saved. Example: 0.01 s
        /// left and a 0.016 s frame give -0.006, which is stored as 0 and completes the quest.
        /// </summary>
        public void Execute()
        {
            foreach (PlayerHeroQuestObject questObject in dataProvider.GetPlayerData().heroQuestObjects)
            {
                if (questObject.questState == PlayerHeroQuestObject.STATE_IN_PROGRESS && questObject.remainingTime > 0f)
                {
                    questObject.remainingTime -= Time.deltaTime;
                    if (questObject.remainingTime <= 0f)
                    {
                        questObject.remainingTime = 0f;
                        questObject.questState = PlayerHeroQuestObject.STATE_COMPLETED;
                        persistenceManager.SavePlayerData();
                    }
                }
            }
            // Opening the popup shows it anew, so only an open popup follows the time left.
            if (panelView.gameObject.activeSelf)
            {
                ShowSelectedQuest();
            }
        }

        /// <summary>
        /// Looks the quest up by the id stored under the clicked row's path, starts a new team and
        /// loads the heroes and pedestals for its affinity.
        /// </summary>
        private void SelectQuest(string i_questPath)
        {
            selectedQuest = dataProvider.GetHeroQuestById(UIDataContext.instance.GetValue<string>(i_questPath + ".id"));
            team.Clear();
            UIDataContext.LoadAllHeroesForHeroQuestIntoContext(worldController, selectedQuest.affinity);
            ShowSelectedQuest();
        }

        /// <summary>
        /// A hero is added only when the selected quest's object is idle, the row's state equals
        /// UIDataContext.SHOP_ITEM_UNLOCKED, the hero is not yet in the team, and the team has
        /// fewer heroes than the quest has slots. Example: with 3 slots and 3 heroes chosen, a
        /// fourth click does nothing.
        /// </summary>
        private void ChooseHero(string i_heroPath)
        {
            GameEntity hero = worldController.GetEntityByUniqueId(UIDataContext.instance.GetValue<long>(i_heroPath + ".uniqueId"));
            if (GetQuestObject().questState != PlayerHeroQuestObject.STATE_IDLE
                || UIDataContext.instance.GetValue<string>(i_heroPath + ".state") != UIDataContext.SHOP_ITEM_UNLOCKED
                || team.Contains(hero) || team.Count >= selectedQuest.slotType.Count)
            {
                return;
            }
            team.Add(hero);
            ShowSelectedQuest();
        }

        /// <summary>
        /// Needs a selected quest, at least one hero and an idle quest object. The team is stored
        /// as hero types, not entities, which ClaimReward later turns back into entities. The quest
        /// gets its full duration and is tracked with the in-progress state, and the hero list is
        /// reloaded after the save.
        /// </summary>
        private void SendTeam()
        {
            if (selectedQuest == null || team.Count == 0 || GetQuestObject().questState != PlayerHeroQuestObject.STATE_IDLE)
            {
                return;
            }
            PlayerHeroQuestObject questObject = GetQuestObject();
            questObject.questState = PlayerHeroQuestObject.STATE_IN_PROGRESS;
            questObject.heroTypes = team.ConvertAll(hero => hero.gameObject.type);
            questObject.remainingTime = selectedQuest.duration;
            TrackQuest(questObject.questState, team);
            team.Clear();
            persistenceManager.SavePlayerData();
            UIDataContext.LoadAllHeroesForHeroQuestIntoContext(worldController, selectedQuest.affinity);
            ShowSelectedQuest();
        }

        /// <summary>
        /// Only a completed quest can be claimed. The loot spawns at the hero quest building's
        /// cell. Tracking runs before the reset, so it still sees the completed state and the
        /// heroes, found again by type. Afterwards the quest object is idle with no heroes, and it
        /// is saved.
        /// </summary>
        private void ClaimReward()
        {
            if (selectedQuest == null || GetQuestObject().questState != PlayerHeroQuestObject.STATE_COMPLETED)
            {
                return;
            }
            PlayerHeroQuestObject questObject = GetQuestObject();
            GameEntity board = worldController.GetEntityOfType(GameObjectType.HERO_QUEST_BUILDING);
            actionController.HandleAction(new ActionData { id = "HeroQuestReward", type = ActionType.SPAWN_LOOT, spawnLootId = selectedQuest.lootId }, board.grid.cell, board);
            TrackQuest(questObject.questState, questObject.heroTypes.ConvertAll(heroType => worldController.GetEntityOfType(heroType)));
            questObject.questState = PlayerHeroQuestObject.STATE_IDLE;
            questObject.heroTypes.Clear();
            persistenceManager.SavePlayerData();
            UIDataContext.LoadAllHeroesForHeroQuestIntoContext(worldController, selectedQuest.affinity);
            ShowSelectedQuest();
        }

        /// <summary>
        /// The player's saved progress for the selected quest, matched by id; callers must have a
        /// selected quest.
        /// </summary>
        private PlayerHeroQuestObject GetQuestObject()
        {
            return dataProvider.GetPlayerData().heroQuestObjects.Find(questObject => questObject.id == selectedQuest.id);
        }

        /// <summary>
        /// With no quest selected, the state, time and team power are empty strings. The time is
        /// shown only while the quest is in progress. Team power reads, for example, "850/1200" for
        /// a team worth 850 against a required 1200.
        /// </summary>
        private void ShowSelectedQuest()
        {
            PlayerHeroQuestObject questObject = selectedQuest != null ? GetQuestObject() : null;
            bool inProgress = questObject != null && questObject.questState == PlayerHeroQuestObject.STATE_IN_PROGRESS;
            UIDataContext.instance.SetValue(QUEST_STATE, questObject != null ? questObject.questState : string.Empty);
            UIDataContext.instance.SetValue(QUEST_TIME, inProgress ? MergeKingdomUtils.GetFormattedTime(questObject.remainingTime) : string.Empty);
            UIDataContext.instance.SetValue(TEAM, string.Join(", ", team.ConvertAll(hero => hero.gameObject.id)));
            UIDataContext.instance.SetValue(TEAM_POWER, selectedQuest != null ? GetTeamPower(team) + "/" + selectedQuest.requiredPower : string.Empty);
        }

        /// <summary>
        /// Sums each hero's power from DataProvider.GetHeroPower; an empty list gives 0.
        /// </summary>
        private int GetTeamPower(List<GameEntity> i_heroes)
        {
            int power = 0;
            foreach (GameEntity hero in i_heroes)
            {
                power += dataProvider.GetHeroPower(hero.GetHeroCalculationData());
            }
            return power;
        }

        // The tracker takes the first three heroes: id, star and promotion level.
        private void TrackQuest(string i_type, List<GameEntity> i_heroes)
        {
            // Slots past the team size keep their defaults: a two-hero team sends a null third id
            // and levels of 0, while the last argument carries the real count. The percentage is
            // team power times 100 over required power, so 600 of 1200 gives 50.
            string[] heroIds = new string[3];
            int[] promotionLevels = new int[3];
            int[] starLevels = new int[3];
            for (int i = 0; i < i_heroes.Count && i < 3; i++)
            {
                heroIds[i] = i_heroes[i].gameObject.id;
                promotionLevels[i] = i_heroes[i].heroLevel.promotionLevel;
                starLevels[i] = i_heroes[i].heroLevel.starLevel;
            }
            int teamPower = GetTeamPower(i_heroes);
            GameTracker.TrackHeroQuest(i_type, selectedQuest.id, selectedQuest.requiredPower, teamPower, teamPower * 100f / selectedQuest.requiredPower, selectedQuest.lootId,
                heroIds[0], heroIds[1], heroIds[2], promotionLevels[0], promotionLevels[1], promotionLevels[2], starLevels[0], starLevels[1], starLevels[2], i_heroes.Count);
        }
    }
}
