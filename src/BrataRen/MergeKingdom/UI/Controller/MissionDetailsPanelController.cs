/*
 * The mission details, opened from the mission HUD: when the panel appears it shows the selected
 * mission (UIDataContext.GetSelectedMissionDetailsId): title, description, progress, the HUD's icon
 * for its state, the image of its target object and the loot it rewards.
 */
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Components;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.UI.Controller
{
    /// <summary>
    /// Has no buttons of its own; it only fills the data context, when shown or refreshed, for
    /// whichever mission UIDataContext reports as selected.
    /// </summary>
    public class MissionDetailsPanelController : IGramGUIController
    {
        public const string PANEL_ID = "mission_details";

        private DataProvider dataProvider;
        private MissionController missionController;
        private MissionHUDController missionHUDController;

        public MissionDetailsPanelController(MissionController i_missionController, MissionHUDController i_missionHUDController)
        {
            missionController = i_missionController;
            missionHUDController = i_missionHUDController;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            ServiceLocator.Instance.GetService<GramGUI>().GetPanelView(PANEL_ID).AssignController(this);
        }

        public override void OnRefresh()
        {
            OnAppear();
        }

        /// <summary>
        /// The selected mission must have both mission data and a mission entity, since their
        /// fields are read without checks. The target image is an empty string when the mission
        /// names no target.
        /// </summary>
        public override void OnAppear()
        {
            string missionId = UIDataContext.GetSelectedMissionDetailsId();
            MissionDataVO missionData = dataProvider.GetMissionData(missionId);
            MissionComponent mission = missionController.GetMissionEntity(missionId).mission;
            ObjectDataVO target = string.IsNullOrEmpty(missionData.targetId) ? null : dataProvider.GetObject(missionData.targetId);

            // Progress goes out both as text and as a fraction: 3 of 5 goals gives "3/5" and 0.6.
            // The float cast avoids integer division, which would give 0 here. The completed flag
            // is true only in MissionState.Completed.
            UIDataContext.SetMissionSelectionPopup(missionData.title, missionData.description,
                mission.currentGoalCount + "/" + missionData.goalCount,
                missionHUDController.GetIconPath(mission.currentState, missionData),
                target != null ? target.imagePath : string.Empty,
                mission.currentState == MissionState.Completed,
                (float)mission.currentGoalCount / missionData.goalCount);

            // A mission without loot data falls back to a new LootDataVO instead of null.
            LootDataVO loot = dataProvider.GetLootData(missionData.rewardLootId) ?? new LootDataVO();
            // Each reward i gets its own path, the list item key plus "." and i, for its image and
            // its count prefixed with "x" (a count of 2 shows "x2"). Items and counts are paired
            // by index.
            for (int i = 0; i < loot.item.Count; i++)
            {
                string itemPath = UIDataContext.MISSION_SELECTED_LOOT_LIST_ITEM_KEY + "." + i;
                UIDataContext.SetMissionSelectionLoot(itemPath + ".imagePath", itemPath + ".amount", dataProvider.GetObject(loot.item[i]).imagePath, "x" + loot.count[i]);
            }
            // The list key is set to the comma-separated paths for loot.item.Count entries, the
            // same paths the loop above filled.
            UIDataContext.instance.SetValue(UIDataContext.MISSION_SELECTED_LOOT_LIST_KEY, UIDataContext.BuildCommaSeparatedList(UIDataContext.MISSION_SELECTED_LOOT_LIST_ITEM_KEY, loot.item.Count));
        }

        public override void OnDisappear()
        {
        }
    }
}
