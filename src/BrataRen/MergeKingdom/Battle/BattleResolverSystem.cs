/*
 * Builds the hero and enemy stat lists for a battle and settles its outcome. The player lineup
 * comes from heroes in the world scene. The opponent lineup comes from either multiplayer attack
 * details or saga campaign data. Both produce HeroBattleData with base, final and calculation
 * data. When a battle ends, HandleSagaBattleEnd or HandlePvPBattleEnd first count any result other
 * than a player win as an opponent win, then play the win or loss audio, push a GUI state and open
 * a reward panel. The PvP path also works out trophy changes, tracks the result and sends it to
 * the backend, reading the attack details stored by SetOpponentLineup.
 */
using Entitas;
using UnityEngine;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.GameBackend;
using System.Collections.Generic;
using BrataRen.Framework.GUI;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Tracker;
using BrataRen.MergeKingdom.Helpers;

namespace BrataRen.MergeKingdom.Battle
{
    public class BattleResolverSystem : IInitializeSystem
    {
        public delegate void BattleEndHandler(BattleSummaryData summary);

        private DataProvider dataProvider;
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();

		List<HeroBattleData> heroes = new List<HeroBattleData>();
		List<HeroBattleData> enemies = new List<HeroBattleData>();
        string backgroundPrefabName = string.Empty;
        MemberAttackDetails memberAttackDetails;
        WorldController worldController;
        PersistenceManager persistenceManager;
        PlayerData playerData;

        SagaCampaignRewardPanelController sagaCampaignRewardPanelController;
        BattleRewardPanelController battleRewardPanelController;
        ActionController actionController;

        /// <summary>
        /// The data and persistence services are fetched from the service locator here, so they
        /// must be registered before this system is built; playerData is fetched once at this
        /// point.
        /// </summary>
        public BattleResolverSystem(
            WorldController worldController,
            SagaCampaignRewardPanelController sagaCampaignRewardPanelController,
            ActionController actionController,
            BattleRewardPanelController battleRewardPanelController) {
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            persistenceManager = ServiceLocator.Instance.GetService<PersistenceManager>();
            playerData = dataProvider.GetPlayerData();

            this.worldController = worldController;
            this.sagaCampaignRewardPanelController = sagaCampaignRewardPanelController;
            this.battleRewardPanelController = battleRewardPanelController;
            this.actionController = actionController;
        }

		/// <summary>
		/// Returns the live list; SetPlayerLineup replaces it with a new one, so references taken
		/// earlier keep the old lineup.
		/// </summary>
		public List<HeroBattleData> GetHeroBattleData()
		{
			return heroes;
		}
		
		public List<HeroBattleData> GetEnemyBattleData()
		{
			return enemies;
		}

        public string GetBackgroundName(){
            return backgroundPrefabName;
        }

        public void Initialize()
        {
        }
		
		public void SetPlayerLineup(List<string> heroIds)
		{
            heroes = new List<HeroBattleData>();
            foreach (var heroId in heroIds)
            {
                GameEntity worldHeroEntity = worldController.GetHeroInScene(heroId);
                // The calculation data is taken from the hero entity currently in the world scene,
                // and final stats use a modifier of 1.0.
                HeroCalculationData cData = HeroHelpers.GetHeroCalculationData(worldHeroEntity, -1, -1, -1, true);

                HeroData finalHeroData = dataProvider.CalculateHeroStatsData(cData, 1.0f);
                HeroBattleData battleData = new HeroBattleData();
                battleData.baseHeroData = DataProvider.DeepClone(dataProvider.GetHeroData(heroId));
                battleData.finalHeroData = finalHeroData;
                battleData.heroCalculationData = cData;

				heroes.Add(battleData);
            }
		}

		public void SetOpponentLineup(MemberAttackDetails memberAttackDetails)
		{
            this.memberAttackDetails = memberAttackDetails;
            enemies = new List<HeroBattleData>();

            var clientData = memberAttackDetails.combatData;
            var keepId = memberAttackDetails.keepId;

            // Final stats come from the raw combat entry together with keepId and difficultyMod.
            // The calculation data built alongside them is only stored.
            for (int i = 0, n = clientData.Count; i < n; i++)
            {
                var data = clientData[i];
                var level = dataProvider.GetHeroLevelDataByExperience((int)data.experience);
                var staticData = dataProvider.GetHeroData(data.id);

                var cData = new HeroCalculationData();
                cData.heroId = staticData.heroGridObjectId;
                // Stores the exp of the level found from the raw experience, not the raw
                // experience itself.
                cData.experience = level.exp;
                cData.promotionLevel = data.promotionLevel;
                cData.starLevel = data.starLevel;
                HeroData finalData = dataProvider.CalculateHeroStatsData(data, memberAttackDetails.keepId, memberAttackDetails.difficultyMod);
                var battleData = new HeroBattleData();
                battleData.baseHeroData = staticData;
                battleData.finalHeroData = finalData;
                battleData.heroCalculationData = cData;

                enemies.Add(battleData);
            }
		}

        public void SetOpponentLineup(int chapter, int level, SagaLevelDifficulty difficulty) {
            SagaCampaignData campaignData = dataProvider.GetSagaCampaignLevel(chapter, level, difficulty);

            SetOpponentLineup(campaignData, difficulty);
        }

        public void SetOpponentLineup(SagaCampaignData campaignData, SagaLevelDifficulty difficulty) {
            enemies = new List<HeroBattleData>();

            // levelMod is indexed by the difficulty's integer value. The arrays enemy, expLevel,
            // promoLevel and starLevel are read in parallel by index, so the other arrays must be
            // at least as long as enemy.
            var levelMod = campaignData.levelMod[(int)difficulty];
            for (int i = 0; i < campaignData.enemy.Count; i++) {
                var level = dataProvider.GetHeroLevelDataByExperience(campaignData.expLevel[i]);
                var staticData = dataProvider.GetHeroData(campaignData.enemy[i]);

                var cData = new HeroCalculationData();
                cData.heroId = staticData.heroGridObjectId;
                cData.experience = level.exp;
                cData.promotionLevel = campaignData.promoLevel[i];
                cData.starLevel = campaignData.starLevel[i];
                HeroData finalData = dataProvider.CalculateHeroStatsData(cData, levelMod);
                var battleData = new HeroBattleData();
                battleData.baseHeroData = DataProvider.DeepClone(staticData);
                battleData.finalHeroData = finalData;
                battleData.heroCalculationData = cData;

                enemies.Add(battleData);
            }
        }

        public void SetBackground(string prefabName)
        {
            backgroundPrefabName = prefabName;
        }
        
		public void SelectSagaBackground(SagaCampaignData campaignData, SagaLevelDifficulty sagaLevelDifficulty){
			// CHALLENGE uses background index 1, and every other difficulty uses index 0.
			backgroundPrefabName = campaignData.backgroundDiff[sagaLevelDifficulty == SagaLevelDifficulty.CHALLENGE? 1: 0];
		}
		
		
        #region Multiplayer Combat
        int TrophyCountPlayer;
        int TrophyCountOpponent;

        public void SetTrophyCounts(int playercount, int opponentcount)
        {
            TrophyCountPlayer = playercount;
            TrophyCountOpponent = opponentcount;
        }

        public void ResetTrophyCounts()
        {
            TrophyCountPlayer = 0;
            TrophyCountOpponent = 0;
        }

        public int GetPlayerTrophyCount()
        {
            return TrophyCountPlayer;
        }

        public int GetOpponentTrophyCount()
        {
            return TrophyCountOpponent;
        }

        public string GetPlayerKingdomName()
        {
            return persistenceManager.GetKingdomName();
        }

        public string GetOpponentKingdomName()
        {
            // Reads the attack details, so the multiplayer SetOpponentLineup must have run first.
            return memberAttackDetails.displayName;
        }

        public void HandleSagaBattleEnd(BattleSummaryData summary) {
            const BattleResolverSystem.WinnerReinterpretationPolicy abandonedBattleEndingPolicy = WinnerReinterpretationPolicy.AbandonedBattlesMeanPlayerLoss;
            // The winner is reinterpreted at once, while everything else waits 0.5 seconds.
            ImposeReinterpretationOfWinner(summary, abandonedBattleEndingPolicy);

            MergeKingdomUtils.DelayedCall(0.5f, () => {
                var gameConfig = dataProvider.GetGameConfig();
                bool didWin = summary.GetWinner() == BattleSummaryData.TeamType.Player;
                actionController.HandleAction(didWin ? gameConfig.battleVictoryAudioAction : gameConfig.battleDefeatAudioAction, null, null);
                guiNodeSystem.AddStateNode("saga_campaign_reward_panel", string.Empty);

                // The last-selected chapter, level and difficulty are read when the delayed call
                // runs, not when the battle ended.
                var chapter = playerData.GetLastSelectedSagaChapter();
                var level = playerData.GetLastSelectedSagaLevel();
                var difficulty = playerData.GetLastSelectedDifficulty();

                if (didWin) {
                    var chapterLevelData = dataProvider.GetPlayerSagaChapterLevelData(chapter, level, difficulty, false);
                    var campaignData = dataProvider.GetSagaCampaignLevel(chapter, level, difficulty);
                    // On a win, the level node becomes completed, as raidable or not raidable
                    // according to the campaign data.
                    chapterLevelData.state = campaignData.isRaidable ? PlayerSagaLevelNodeState.COMPLETED_RAIDABLE : PlayerSagaLevelNodeState.COMPLETED_NOTRAIDABLE;

                    if (playerData.playerSagaCampaignData != null) {
                        playerData.playerSagaCampaignData.didCompleteLevel = true;
                    }
                }

                sagaCampaignRewardPanelController.StartPanel(didWin, chapter, level, difficulty, summary.GetDidQuitBattle());
            });
        }

        /// <summary>
        /// Any winner other than Player, including None, becomes Opponent, so a battle that ends
        /// with no winner counts as a player loss.
        /// </summary>
        private void ImposeReinterpretationOfWinner(BattleSummaryData summary, BattleResolverSystem.WinnerReinterpretationPolicy policy) {
            if (policy == BattleResolverSystem.WinnerReinterpretationPolicy.AbandonedBattlesMeanPlayerLoss) {
                if (summary.GetWinner() != BattleSummaryData.TeamType.Player) {
                    summary.SetWinner(BattleSummaryData.TeamType.Opponent);
                }
            }
        }

        public void HandlePvPBattleEnd(BattleSummaryData summary)
        {
            const BattleResolverSystem.WinnerReinterpretationPolicy abandonedBattleEndingPolicy = WinnerReinterpretationPolicy.AbandonedBattlesMeanPlayerLoss;
            ImposeReinterpretationOfWinner(summary, abandonedBattleEndingPolicy);

            var uiContext = BrataRen.MergeKingdom.Data.UIDataContext.instance;
            // Records the trophy count before DoCombatEndAwards caches a new one.
            uiContext.SetValue("game.ui.player.trophies_before", persistenceManager.GetNumPlayerTrophies());

            var reward = dataProvider.GetWeightedBattleReward();

            BattleSummaryData.SummaryTeamData playerData = summary.GetTeamData(BattleSummaryData.TeamType.Player);
            BattleSummaryData.SummaryTeamData opponentData = summary.GetTeamData(BattleSummaryData.TeamType.Opponent);

            // Tracking runs before the awards, so it reports both trophy counts as they were
            // before this battle changed them.
            TrackBattleEnd(summary, reward);

            DoCombatEndAwards(summary.GetWinner(), memberAttackDetails, playerData.NumSurvivors, opponentData.NumSurvivors, playerData.NumAdded, opponentData.NumAdded);

            var winner = summary.GetWinner() == BattleSummaryData.TeamType.Player;

            var clientConfig = dataProvider.GetGameConfig();
            actionController.HandleAction(winner ? clientConfig.battleVictoryAudioAction : clientConfig.battleDefeatAudioAction, null, null);

            guiNodeSystem.AddStateNode("battle_reward", string.Empty);
            battleRewardPanelController.ShowBattleResult(winner);
        }

        const float coeff1 = 0.63599f;
        const float coeff2 = 60.07066f;
        const float coeff3 = 0.9917980f;
        const float coeff4 = 0.005760f;
        const float e = 2.718280f;

        /// <summary>
        /// Base award = -coeff1 + coeff2/(1+(e*coeff3)^(coeff4*diff)), which gets smaller as the
        /// player leads by more, since e*coeff3 &gt; 1. With diff 0: -0.636+60.071/2 = 29.4,
        /// rounded to 29. This is scaled by the survivor fraction (3 of 5 gives 17.4, rounded to
        /// 17) and kept at 0 or above.
        /// </summary>
        public int GetWinTrophies(int playerTrophies, int opponentTrophies, int playerNumSurvivors, int playerNumAdded)
        {
            int trophyDifference = playerTrophies - opponentTrophies;

            int numTrophiesWon = Mathf.RoundToInt(-coeff1 + coeff2 / (1 + Mathf.Pow(e * coeff3, coeff4 * trophyDifference)));
            float progress = playerNumSurvivors / (float)playerNumAdded;
            return Mathf.Clamp(Mathf.RoundToInt(numTrophiesWon * progress), 0, int.MaxValue);
        }

        const float lCoeff1 = 39.0907f;
        const float lCoeff2 = 39.0619f;
        const float lCoeff3 = 0.993f;
        const float lCoeff4 = 0.00595f;

        public int GetLoseTrophies(int playerTrophies, int opponentTrophies, int opponentNumSurvivors, int opponentNumAdded)
        {
            int trophyDifference = playerTrophies - opponentTrophies;

            // Base loss = lCoeff1 - lCoeff2/(1+(e*lCoeff3)^(lCoeff4*diff)), which grows as the
            // player leads by more. With diff 0: 39.091-19.531 = 19.56, rounded to 20. Scaled by
            // the opponent's survivor fraction (2 of 4 gives 10), it is returned negated as -10,
            // so the result is never positive.
            int numTrophiesWon = Mathf.RoundToInt(lCoeff1 - lCoeff2 / (1 + Mathf.Pow(e * lCoeff3, lCoeff4 * trophyDifference)));

            float progress = opponentNumSurvivors / (float)opponentNumAdded;
            return -Mathf.Clamp(Mathf.RoundToInt(numTrophiesWon * progress), 0, int.MaxValue);
        }


        public void DoCombatEndAwards(BattleSummaryData.TeamType winnerTeamType, MemberAttackDetails memberToAttack, int playerNumSurvivors, int opponentNumSurvivors, int playerNumAdded, int opponentNumAdded)
        {
            // no rewards during saga or dungeon combats
            if (memberToAttack.IsSagaCampaign() || memberToAttack.IsDungeon()) {
                return;
            }

            bool winner = winnerTeamType == BattleSummaryData.TeamType.Player;
            // The local player's device-auth ID stands on whichever side the player is on, and the
            // attacked member's ID stands on the other.
            string winPlayerID = winner ? GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID() : memberToAttack.id;
            string losePlayerID = winner ? memberToAttack.id : GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID();

            // Both amounts are computed with the winner as the first argument of GetWinTrophies
            // and the loser as the first argument of GetLoseTrophies, each using the survivors of
            // the team that won.
            int winTrophies = winner ? GetWinTrophies(persistenceManager.GetNumPlayerTrophies(), memberToAttack.trophiesReward, playerNumSurvivors, playerNumAdded) : GetWinTrophies(memberToAttack.trophiesReward, persistenceManager.GetNumPlayerTrophies(), opponentNumSurvivors, opponentNumAdded);
            int loseTrophies = !winner ? GetLoseTrophies(persistenceManager.GetNumPlayerTrophies(), memberToAttack.trophiesReward, opponentNumSurvivors, opponentNumAdded) : GetLoseTrophies(memberToAttack.trophiesReward, persistenceManager.GetNumPlayerTrophies(), playerNumSurvivors, playerNumAdded);
            // The opponent's stored trophies take the loss when the player wins, or the gain when
            // the player loses, and the player's count takes the other. For example, a player win
            // of 17 against a loss of -10 gives the player +17 and the opponent -10, so the two
            // amounts need not match.
            memberToAttack.trophiesReward += winner? loseTrophies : winTrophies;
            persistenceManager.CacheTrophyCount(persistenceManager.GetNumPlayerTrophies() + (winner? winTrophies : loseTrophies));

            PlayerData currentPlayer = dataProvider.GetData<PlayerData>("playerData", null);
            // Copies whatever GetNumPlayerTrophies reports after the cache call.
            currentPlayer.cachedTrophies = persistenceManager.GetNumPlayerTrophies();
            int value = winner ? winTrophies : loseTrophies;
            // Zero and positive values get a "+" prefix (for example "+17"); negative values
            // already carry "-".
            UIDataContext.instance.SetValue("ui.popup.attack.trophiesReward", (value < 0? string.Empty :  "+") + value);

            // Both callbacks only log, so a failed send is not retried here.
            RemoteMessageController.SendCombatResult(winPlayerID,
                losePlayerID,
                winTrophies,
                loseTrophies,
                GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID(),
                memberToAttack.id,
                (gsData) => { Debug.LogFormat("[{0}] Send combat results successfully {1}", GetType(), gsData.JSON); },
                (exception) => { Debug.Log(exception.Message); });
        }

        private void TrackBattleEnd(BattleSummaryData summary, BattleReward reward) {
            BattleSummaryData.SummaryTeamData playerData = summary.GetTeamData(BattleSummaryData.TeamType.Player);
            BattleSummaryData.SummaryTeamData opponentData = summary.GetTeamData(BattleSummaryData.TeamType.Opponent);
            RankData rankData = dataProvider.GetRankData(this.playerData.rankId);

            // The reward id is sent only on a win, and the winner ID and role ("Attacker" or
            // "Defender") depend on who won.
            MultiplayerTracker.TrackBattleEnd(playerData, opponentData, summary.GetWinner() == BattleSummaryData.TeamType.Player ? reward.id : string.Empty, summary.GetTimeElapsed(),
                summary.GetWinner() == BattleSummaryData.TeamType.Player ? GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID() : memberAttackDetails.id, summary.GetWinner() == BattleSummaryData.TeamType.Player ? "Attacker" : "Defender", persistenceManager.GetNumPlayerTrophies(), memberAttackDetails.trophiesReward, rankData.xpReward, dataProvider);
        }

        private enum WinnerReinterpretationPolicy
        {
            AbandonedBattlesMeanPlayerLoss
        }
		#endregion
	}

}
