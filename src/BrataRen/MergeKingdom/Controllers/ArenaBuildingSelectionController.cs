/*
 * Handles taps on the arena building and keeps its context UI in sync with the player's token
 * count. It is an Entitas execute and initialize system and also a tap handler. A tap on the
 * building opens the arena team selection state, notifies the tutorial and refreshes the context
 * UI. Execute polls the token count each frame and refreshes only when "has tokens" flips. The
 * refresh is also triggered by heal events, which the constructor subscribes to.
 */
using Entitas;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Battle;
using BrataRen.MergeKingdom.Data;
using BrataRen.Framework.Tutorial;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.MergeKingdom.Controllers
{
    public class ArenaBuildingSelectionController : TapHandler, IExecuteSystem, IInitializeSystem
    {
        GramGUI gramGui;
        GUINodeSystem guiNodeSystem = new GUINodeSystem();
        DataProvider dataProvider;
        PlayerData playerData;
        WorldController worldController;
        ContextUIController contextUiController;

        /// <summary>
        /// Last seen token state; starts false, so a player with no tokens gets no refresh from
        /// Execute until tokens arrive. Initialize covers the first display.
        /// </summary>
        bool hasArenaTokens = false;

        public ArenaBuildingSelectionController(WorldController worldController, ContextUIController contextUiController)
        {
            this.gramGui = ServiceLocator.Instance.GetService<GramGUI>();
            
            this.dataProvider     = ServiceLocator.Instance.GetService<DataProvider>();
            this.worldController  = worldController;
            this.contextUiController = contextUiController;
            
            this.playerData = this.dataProvider.GetPlayerData();
            HealController.OnHealEntity += UpdateArenaBuildingContextUI;
        }

        public bool TapDown(UnityEngine.Vector2 touchPos, GameEntity tapped)
        {
            return false;
        }

        public bool TapUp(UnityEngine.Vector2 touchPos, GameEntity tapped)
        {
            // Ignores taps on nothing and on entities without a game object of the arena building
            // type.
            if (tapped == null || !(tapped.hasGameObject && tapped.gameObject.type == GameObjectType.ARENA_BUILDING))
                return false;
            
            guiNodeSystem.AddStateNode("arena_team_selection", "");
            TutorialSystem.Notify("arena_building_selected");

            SearchAndUpdateArenaBuildingContextUI();
            // Returns false on both paths.
            return false;
        }

        public void Execute()
        {
            bool hasTokens = playerData.currentTokens > 0;
            if (hasTokens != hasArenaTokens)
            {
                hasArenaTokens = hasTokens;

                SearchAndUpdateArenaBuildingContextUI();
            }
        }

        #region ContextUI_Logic
        private void SearchAndUpdateArenaBuildingContextUI()
        {
            GameEntity entity = worldController.GetEntitiyInSceneFast("arena_building", true);
            UpdateArenaBuildingContextUI(entity);
        }

        /// <summary>
        /// Picks the context UI by the cached token state and marks the arena as unlocked. The rank
        /// button flag is published even when no arena building entity is passed.
        /// </summary>
        private void UpdateArenaBuildingContextUI(GameEntity entity)
        {
            if (entity != null && entity.hasGameObject && entity.gameObject.type == GameObjectType.ARENA_BUILDING)
            {
                string ctxId = hasArenaTokens ? "arena_token" : "arena_no_token";

                contextUiController.AssignContextUI(ctxId, entity.transform, true);

                playerData.hasUnlockedPVPArena = true;
            }

            UIDataContext.instance.SetValue("game.ui.rankButton.enable", playerData.hasUnlockedPVPArena, false);
        }
        #endregion
        public void Initialize()
        {
            SearchAndUpdateArenaBuildingContextUI();
        }
    }
}
