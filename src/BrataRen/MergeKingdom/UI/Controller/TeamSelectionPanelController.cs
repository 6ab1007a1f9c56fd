/*
 * The arena team selection: shows the player's team; SaveTeam saves the player's data after the
 * team changed.
 */
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.UI.Controller
{
    public class TeamSelectionPanelController : IGramGUIController
    {
        public const string PANEL_ID = "arena_team_selection";
        public const string TEAM_HEROES = "game.ui.team.heroes";

        /// <summary>
        /// Static, so the static SaveTeam can reach it without an instance; each new controller
        /// overwrites it with the manager passed in.
        /// </summary>
        private static PersistenceManager persistenceManager;

        private GramGUIPanelView panelView;
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();
        private DataProvider dataProvider;

        /// <summary>
        /// Wires the close button to pop a node on this controller's own GUINodeSystem.
        /// </summary>
        public TeamSelectionPanelController(PersistenceManager persistenceManager)
        {
            TeamSelectionPanelController.persistenceManager = persistenceManager;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            panelView = ServiceLocator.Instance.GetService<GramGUI>().GetPanelView(PANEL_ID);
            panelView.AssignController(this);
            panelView.GetView<GramGUIButtonView>("teamSelectionClose").AddListener(() => guiNodeSystem.PopNode());
        }

        public static void SaveTeam()
        {
            // Falls back to the service locator when no controller was built or null was passed;
            // if that gives none too, the save is skipped without an error.
            PersistenceManager manager = persistenceManager ?? ServiceLocator.Instance.GetService<PersistenceManager>();
            if (manager != null)
            {
                manager.SavePlayerData();
            }
        }

        public override void OnRefresh()
        {
            // Refreshing rebuilds the same team text that appearing does.
            OnAppear();
        }

        public override void OnAppear()
        {
            PlayerData playerData = dataProvider.GetPlayerData();
            // The team's hero entries are joined in list order, so entries "a" and "b" show as "a,
            // b", and an empty team shows an empty string.
            UIDataContext.instance.SetValue(TEAM_HEROES, string.Join(", ", playerData.teamHeroes), false);
        }

        public override void OnDisappear()
        {
        }
    }
}
