/*
 * The level-up popup: shows the player's new level with the texts the level-up set
 * (UIDataContext.SetLevelUpDialogText); its button closes it.
 */
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.UI.Controller
{
    /// <summary>
    /// Has no state of its own beyond the panel; the text is rewritten each time the popup appears
    /// or is refreshed.
    /// </summary>
    public class LevelUpPopupController : IGramGUIController
    {
        public const string PANEL_ID = "levelup_popup";
        public const string LEVEL_UP_LEVEL = "ui.popup.level_up.level";

        private GramGUIPanelView panelView;
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();
        private DataProvider dataProvider;

        public LevelUpPopupController()
        {
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            panelView = ServiceLocator.Instance.GetService<GramGUI>().GetPanelView(PANEL_ID);
            panelView.AssignController(this);
            // The close button pops the current GUI node.
            panelView.GetView<GramGUIButtonView>("levelUpClose").AddListener(() => guiNodeSystem.PopNode());
        }

        public override void OnRefresh()
        {
            OnAppear();
        }

        public override void OnAppear()
        {
            // Writes "Level 7" when GetPlayerLevelForUI returns 7; OnRefresh reuses this method,
            // so a refresh rewrites the same key with the current level.
            UIDataContext.instance.SetValue(LEVEL_UP_LEVEL, string.Format("Level {0}", dataProvider.GetPlayerLevelForUI()), false);
        }

        public override void OnDisappear()
        {
        }
    }
}
