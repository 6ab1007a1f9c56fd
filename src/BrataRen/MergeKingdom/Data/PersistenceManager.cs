/*
 * Keeps the player's save. On construction it reads PlayerData as JSON from the local key-value
 * store (IPersistencyService, key "playerData"), or makes a new player's save from the game data,
 * and hands it to DataProvider. SavePlayerData writes it back; once the world is attached it first
 * takes the world into the save: the grid's cells, the objects in the game context (knights apart)
 * and the missions' progress. SaveServerPlayerData and SavePlayerCombatData also send the save and
 * the heroes' combat data to the game backend chosen in Context "ctx/gamebackend" /
 * "gameBackendAdapter" (mock unless "Gamesparks"); the backend answers through the callbacks.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework;
using BrataRen.Framework.Logger;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.GameBackend.Persistency;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Helpers;
using Newtonsoft.Json;

namespace BrataRen.MergeKingdom.Data
{
    public class PersistenceManager
    {
        public const string PLAYER_DATA_KEY = DataProvider.PLAYER_DATA_KEY;
        public const string COMBAT_DATA_KEY = "playerCombatData";

        private readonly DataProvider dataProvider;
        private readonly IPersistencyService database;
        private GridController gridController;
        private bool worldAttached;

        public PlayerData PlayerData { get; private set; }

        /// <summary>
        /// True when no save was found and the game data's new player save is used.
        /// </summary>
        public bool IsNewPlayer { get; private set; }

        /// <summary>
        /// Loads the save at once. database defaults to the registered IPersistencyService.
        /// </summary>
        public PersistenceManager(DataProvider dataProvider, IPersistencyService database = null)
        {
            this.dataProvider = dataProvider;
            this.database = database ?? ServiceLocator.Instance.GetService<IPersistencyService>();
            LoadPlayerData();
        }

        public PlayerData LoadPlayerData()
        {
            PlayerData loaded = null;
            string json = database != null ? database.GetString(PLAYER_DATA_KEY, null) : null;
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    loaded = JsonConvert.DeserializeObject<PlayerData>(json, DataProvider.JsonSettings);
                }
                catch (JsonException e)
                {
                    GGLogger.GetLogWriter("Global").Log(LogLevel.Warning, "Unreadable player save, starting a new one: " + e.Message);
                }
            }

            IsNewPlayer = loaded == null;
            PlayerData = loaded ?? dataProvider.CreateNewPlayerData();
            dataProvider.SetPlayerData(PlayerData);
            dataProvider.CalculateKingdomLevel();
            return PlayerData;
        }

        /// <summary>
        /// From now on saves take the world's state: the grid's cells and the game context's objects.
        /// </summary>
        public void AttachWorld(GridController gridController)
        {
            this.gridController = gridController;
            worldAttached = true;
        }

        /// <summary>
        /// Writes the save to the local store, which writes it through every time (flush, as the
        /// callers pass it, asks for nothing more); returns the save as written.
        /// </summary>
        public string SavePlayerData(bool flush = false)
        {
            CaptureWorld();
            PlayerData.saveTime = TimeUtils.GetTime();
            string json = JsonConvert.SerializeObject(PlayerData, DataProvider.JsonSettings);
            if (database == null)
            {
                GGLogger.GetLogWriter("Global").Log(LogLevel.Warning, "No persistency service: player data not saved.");
                return json;
            }

            database.SetString(PLAYER_DATA_KEY, json, true);
            return json;
        }

        /// <summary>
        /// Saves locally, then stores the save on the game backend.
        /// </summary>
        public void SaveServerPlayerData()
        {
            string json = SavePlayerData(true);
            SendToBackend(PLAYER_DATA_KEY, json,
                () => GGLogger.GetLogWriter("Global").Log(LogLevel.Info, "Player data stored on the backend."),
                e => GGLogger.GetLogWriter("Global").Log(LogLevel.Warning, "Could not store player data on the backend: " + e.Message));
        }

        /// <summary>
        /// Stores the heroes' combat data (hero id, experience, promotion, stars, gear, power) and
        /// the team on the game backend; onSuccess or onError follows its answer.
        /// </summary>
        public void SavePlayerCombatData(Action onSuccess = null, Action<GameBackendServiceException> onError = null)
        {
            List<HeroCalculationData> heroes = new List<HeroCalculationData>();
            List<int> powers = new List<int>();
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.GameObject))
            {
                if (!entity.hasHeroLevel)
                {
                    continue;
                }

                HeroCalculationData hero = entity.GetHeroCalculationData();
                heroes.Add(hero);
                powers.Add(dataProvider.GetHeroPower(hero));
            }

            string json = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "heroes", heroes },
                { "powers", powers },
                { "team", PlayerData.teamHeroes }
            }, DataProvider.JsonSettings);

            SendToBackend(COMBAT_DATA_KEY, json,
                () => { if (onSuccess != null) onSuccess(); },
                e => { if (onError != null) onError(e); });
        }

        private void SendToBackend(string key, string json, Action onSuccess, Action<GameBackendServiceException> onError)
        {
            try
            {
                IPersistedDatabase backend = PersistedDatabaseFactory.GetDatabaseAdapter(GetBackendType());
                backend.SetData(key, json, onSuccess, onError);
            }
            catch (Exception e)
            {
                onError(e as GameBackendServiceException ?? new GameBackendServiceException(e.Message));
            }
        }

        private static string GetBackendType()
        {
            object type = BrataRen.Framework.Context.Context.GetInstance().GetData("ctx/gamebackend", "gameBackendAdapter");
            return type != null ? type.ToString() : null;
        }

        private void CaptureWorld()
        {
            if (!worldAttached)
            {
                return;
            }

            if (gridController != null)
            {
                PlayerData.gridRows = gridController.rows;
                PlayerData.gridColumns = gridController.columns;
                PlayerData.cells = gridController.GetCellData();
            }

            List<MapObjectData> mapObjects = new List<MapObjectData>();
            List<MapObjectData> knightObjects = new List<MapObjectData>();
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.GameObject))
            {
                if (entity.gameObject.excludeFromSave)
                {
                    continue;
                }

                MapObjectData mapObject = MapObjectData.FromEntity(entity);
                if (entity.hasHarvester || entity.hasKnight)
                {
                    knightObjects.Add(mapObject);
                }
                else
                {
                    mapObjects.Add(mapObject);
                }
            }

            PlayerData.mapObjects = mapObjects;
            PlayerData.knightObjects = knightObjects;

            List<MissionRecord> missions = new List<MissionRecord>();
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.Mission))
            {
                missions.Add(new MissionRecord
                {
                    id = entity.mission.id,
                    currentState = entity.mission.currentState,
                    currentGoalCount = entity.mission.currentGoalCount,
                    cooldownTime = entity.mission.cooldownTime,
                    progressDuration = entity.mission.progressDuration
                });
            }

            PlayerData.missions = missions;
        }
    }
}
