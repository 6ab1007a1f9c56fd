using System;
using System.Collections.Generic;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Components;
using BrataRen.MergeKingdom.Data;
using Entitas;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Keeps the player's missions (entities with a Mission component) up to date with what
    /// happens in the world: an event of a mission's type that matches its target (object id
    /// and/or type, when set) moves it towards its goal; HAVE_CP missions take the amount as the
    /// current count. A mission reaching its goal is completed. Each change raises
    /// OnMissionUpdated.
    /// </summary>
    public class MissionController
    {
        public static event Action OnMissionUpdated;

        private readonly DataProvider dataProvider = ServiceLocator.Instance.GetService<DataProvider>();

        /// <summary>
        /// Makes the mission entities of the player's saved missions; a player without saved
        /// missions gets every mission of the game data, new. Missions the data lacks are left
        /// out. Raises OnMissionUpdated.
        /// </summary>
        public void LoadMissions(List<MissionRecord> records)
        {
            if (records == null || records.Count == 0)
            {
                records = new List<MissionRecord>();
                foreach (MissionDataVO missionData in dataProvider.GetAllMissionData())
                {
                    records.Add(new MissionRecord { id = missionData.id, currentState = MissionState.New });
                }
            }

            foreach (MissionRecord record in records)
            {
                MissionDataVO missionData = dataProvider.GetMissionData(record.id);
                if (missionData != null && GetMissionEntity(record.id) == null)
                {
                    Contexts.sharedInstance.game.CreateEntity().AddMission(record.id, record.currentState, missionData.missionType, record.cooldownTime, record.currentGoalCount, record.progressDuration);
                }
            }

            if (OnMissionUpdated != null)
            {
                OnMissionUpdated();
            }
        }

        public GameEntity GetMissionEntity(string missionId)
        {
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.Mission))
            {
                if (entity.mission.id == missionId)
                {
                    return entity;
                }
            }

            return null;
        }

        public void HandleMissionEvent(MissionType missionType, int amount, string objectId, GameObjectType objectType, Vector3 position)
        {
            bool updated = false;
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.Mission))
            {
                MissionComponent mission = entity.mission;
                if (mission.missionType != missionType || mission.currentState == MissionState.Completed || mission.currentState == MissionState.Cooldown)
                {
                    continue;
                }

                MissionDataVO missionData = dataProvider.GetMissionData(mission.id);
                if (missionData == null
                    || (!string.IsNullOrEmpty(missionData.targetId) && missionData.targetId != objectId)
                    || (missionData.targetType != GameObjectType.NONE && missionData.targetType != objectType))
                {
                    continue;
                }

                mission.currentGoalCount = missionType == MissionType.HAVE_CP ? amount : mission.currentGoalCount + amount;
                mission.currentState = mission.currentGoalCount >= missionData.goalCount ? MissionState.Completed : MissionState.Normal;
                updated = true;
            }

            if (updated && OnMissionUpdated != null)
            {
                OnMissionUpdated();
            }
        }
    }
}
