/*
 * Keeps the top bar's mission list in step with the mission entities and opens mission details
 * when a mission is tapped. The constructor wires each list item's button and subscribes to the
 * static `MissionController.OnMissionUpdated` event, then renders once. Each render clears the
 * active list, writes per-mission values under indexed context keys, and finally publishes the
 * comma-separated key list that drives the bound list. A tap reads the mission id back from its
 * item's context path, ignores missions in cooldown or completed, and otherwise selects the
 * mission and pushes the "mission_details" node.
 */
using System;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Components;
using Entitas;
using BrataRen.Framework.DataBinding.UnityComponents;
using UnityEngine.UI;
using UnityEngine;
using BrataRen.MergeKingdom.Tracker;

namespace BrataRen.MergeKingdom.Controllers
{
    public class MissionHUDController
    {
        private DataProvider dataProvider;
        private MissionController missionController;
        private GramGUI gramGUI;
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();

        public MissionHUDController(MissionController missionController)
        {
            this.missionController = missionController;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            gramGUI = ServiceLocator.Instance.GetService<GramGUI>();

            GameObject missionsHUDroot = gramGUI.GetPanelView("top_bar").GetView("listComponentBindingRect").gameObject;

            // Buttons are rewired each time the bound list creates its items. `RemoveAllListeners`
            // stops reused buttons from stacking handlers, so one tap opens details once.
            missionsHUDroot.GetComponent<ListComponentBinding>().OnListItemsCreatedEvent += (binding) =>
            {
                ListItemComponentBinding[] showButtonListItems = missionsHUDroot.GetComponentsInChildren<ListItemComponentBinding>();

                foreach (ListItemComponentBinding missionHUD in showButtonListItems)
                {
                    Button button = missionHUD.GetComponentInChildren<Button>();
                    button.onClick.RemoveAllListeners();
                    // The lambda captures that item, so each button resolves its own mission id at
                    // click time.
                    button.onClick.AddListener(() => { SelectMissionDetails(missionHUD); });
                }
            };
            // The event is static, so every instance stays subscribed until its finalizer removes
            // the handler.
            MissionController.OnMissionUpdated += UpdateMissionHUD;
            UpdateMissionHUD();
        }
        ~MissionHUDController()
        {
            MissionController.OnMissionUpdated -= UpdateMissionHUD;
        }

        /// <summary>
        /// The mission id is not cached; it is read from the item's context path, so it reflects
        /// whatever the list last bound to that item.
        /// </summary>
        private void SelectMissionDetails(ListItemComponentBinding missionHUD)
        {
            string missionID = UIDataContext.instance.GetValue<string>(missionHUD.ContextPath + ".id");
            GameEntity entity = missionController.GetMissionEntity(missionID);

            //Do nothing if the current state is either cooldown or completed
            if (entity.mission.currentState.Equals(MissionState.Cooldown) || entity.mission.currentState.Equals(MissionState.Completed))
            {
                return;
            }

            UIDataContext.SetSelectedMissionDetailsId(missionID);
            guiNodeSystem.AddStateNode("mission_details", string.Empty);
        }

        private void UpdateMissionHUD()
        {
            // The list is cleared first, so the binding does not keep items for missions that no
            // longer appear.
            UIDataContext.instance.SetValue("game.ui.missions.active", null, false);

            IGroup<GameEntity> entities = Contexts.sharedInstance.game.GetGroup(GameMatcher.Mission);
            // `count` only advances for missions that have data, so the indices stay contiguous
            // even when some entities are skipped.
            int count = 0;
            foreach (GameEntity e in entities)
            {
                MissionDataVO missionData = dataProvider.GetMissionData(e.mission.id);
                if (missionData != null)
                {
                    string icon = GetIconPath(e.mission.currentState, missionData);
                    string timeText = GetMissionFormattedTime(e.mission);
                    // Progress is a 0 to 1 fraction, for example 3 of 4 goals gives 0.75. During
                    // cooldown it is forced to 0.
                    float current = e.mission.currentState.Equals(MissionState.Cooldown) ? 0f : (float)e.mission.currentGoalCount / (float)missionData.goalCount;

                    UIDataContext.SetMissionHUD("game.ui.missions.active_item." + count + ".id",
                                                "game.ui.missions.active_item." + count + ".icon",
                                                "game.ui.missions.active_item." + count + ".text",
                                                "game.ui.missions.active_item." + count + ".enableCounter",
                                                missionData.id,
                                                icon,
                                                timeText,
                                                e.mission.currentState.Equals(MissionState.Cooldown),
                                                "game.ui.missions.active_item." + count + ".normprog",
                                                current,
                                                "game.ui.missions.active_item." + count + ".progresstext",
                                                e.mission.currentGoalCount + "/" + missionData.goalCount);

                    count++;
                }
            }

            // Builds the list from exactly `count` entries, matching the indices written above.
            string list = UIDataContext.BuildCommaSeparatedList("game.ui.missions.active_item", count);
            UIDataContext.instance.SetValue("game.ui.missions.active", list, false);
        }

        /// <summary>
        /// States without a matching case get an empty path.
        /// </summary>
        public string GetIconPath(MissionState missionState, MissionDataVO missionData)
        {
            switch (missionState)
            {
                case MissionState.Completed:
                    return missionData.completeIconPath;
                case MissionState.Cooldown:
                    return missionData.inactiveIconPath;
                case MissionState.New:
                    return missionData.newIconPath;
                case MissionState.Normal:
                    return missionData.activeIconPath;
                default:
                    return string.Empty;
            }
        }

        public string GetMissionFormattedTime(MissionComponent mission)
        {
            // A countdown appears only in cooldown; other states show empty text.
            return mission.currentState.Equals(MissionState.Cooldown) ? MergeKingdomUtils.GetFormattedTime(mission.cooldownTime) : string.Empty;
        }
    }
}
