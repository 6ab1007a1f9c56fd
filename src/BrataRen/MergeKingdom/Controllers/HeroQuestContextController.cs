/*
 * Chooses each frame which context UI to show over each healed hero quest building, and opens the
 * hero quest popup when such a building is tapped. Initialize must run before Execute, since it
 * loads the player data the state comes from.
 */
using Entitas;

using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

using BrataRen.Framework.GUI;

namespace BrataRen.MergeKingdom.Controllers
{
    public class HeroQuestContextController : IInitializeSystem, IExecuteSystem, TapHandler
    {
        private WorldController worldController;
        private ContextUIController contextUiController;

        private DataProvider dataProvider;
        private GramGUI gramGui;
        private PlayerData playerData;

        private GUINodeSystem guiNodeSystem = new GUINodeSystem();

        public HeroQuestContextController(WorldController worldController, ContextUIController contextUiController)
        {
            this.worldController = worldController;
            this.contextUiController = contextUiController;
        }

        public void Initialize()
        {
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            gramGui = ServiceLocator.Instance.GetService<GramGUI>();
            playerData = dataProvider.GetData<PlayerData>("playerData");
        }

        public void Execute()
        {
            UpdateHeroQuestState();
        }

        private void UpdateHeroQuestState()
        {
            // Only entities with all five components match, so buildings not yet flagged
            // EntityIsHealed get no context UI here.
            IGroup<GameEntity> heroQuestBuildingEntities = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(
                GameMatcher.GameObject,
                GameMatcher.View,
                GameMatcher.Grid,
                GameMatcher.HeroQuestBuilding,
                GameMatcher.EntityIsHealed
            ));

            foreach (GameEntity questBuilding in heroQuestBuildingEntities)
            {
                // The first quest in the player's list with state completed or in_progress decides
                // the UI, and the goto skips the idle fallback. Quests are not matched to the
                // building, so every building shows the same state; with states in_progress then
                // completed, all buildings show cooldown.
                foreach (PlayerHeroQuestObject questObject in playerData.heroQuestObjects)
                {
                    switch (questObject.questState)
                    {
                        case "completed":
                            contextUiController.AssignContextUI("heroQuestBuidlingComplete", questBuilding.transform);
                            goto nextBuilding;
                        case "in_progress":
                            contextUiController.AssignContextUI("heroQuestBuidlingCooldown", questBuilding.transform);
                            goto nextBuilding;
                    }
                }
                contextUiController.AssignContextUI("heroQuestBuidlingIdle", questBuilding.transform);
            nextBuilding:;
            }
        }
        
        public bool TapDown(Vector2 touchPos, GameEntity tapped)
        {
            return false;
        }

        /// <summary>
        /// Opens the popup for any tapped entity of type HERO_QUEST_BUILDING, healed or not, and
        /// always returns false.
        /// </summary>
        public bool TapUp(Vector2 touchPos, GameEntity tapped)
        {
            if (tapped != null && tapped.hasGameObject && tapped.gameObject.type == GameObjectType.HERO_QUEST_BUILDING)
            {
                guiNodeSystem.AddPanelNode("hero_quest_panel_popup");
            }
            return false;
        }
    }
}
