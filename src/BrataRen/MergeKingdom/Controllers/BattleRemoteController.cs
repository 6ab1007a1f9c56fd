/*
 * Records who fought in a battle and how, then reports it and settles trophies. StartBattleTracker
 * must run first: it stores the BattleController and a fresh BattleTracker, and the tracking,
 * reporting and award methods all read those two fields. It fills per-hero parallel lists through
 * TrackHeroController. During the fight, UpdateSkillUsageForBattleTracker counts spell uses by
 * hero unique id and SetBattleDuration stores the length. At the end, DoCombatEndAwards computes
 * both sides' trophy changes and writes defenderTrophies, which TrackBattleEnd reads when it
 * flattens the tracker into a single analytics call.
 */
using UnityEngine;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Utils;
using BrataRen.MergeKingdom.Battle;
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Controllers
{
    public class BattleRemoteController
    {
        /// <summary>
        /// Curve constants: coeff1, coeff2 and coeff4 feed GetWinTrophies, and lCoeff1, lCoeff2 and
        /// lCoeff4 feed GetLoseTrophies.
        /// </summary>
        private const float coeff1 = 0.63599f;
        private const float coeff2 = 60.07066f;
        private const float coeff3 = 0.991798f;
        private const float coeff4 = 0.00576f;
        private const float e = 2.71828f;

        private const float lCoeff1 = 39.0907f;
        private const float lCoeff2 = 39.0619f;
        private const float lCoeff3 = 0.99300f;
        private const float lCoeff4 = 0.00595f;

        /// <summary>
        /// Replaced on every StartBattleTracker call, so counts never carry over from one battle to
        /// the next. It stays null until the first call.
        /// </summary>
        private BattleTracker battleTracker;

        private PersistenceManager persistenceManager;
        private DataProvider dataProvider;
        private BattleController battleController;

        /// <summary>
        /// DataProvider is taken from the service locator, so it must be registered before this
        /// controller is constructed.
        /// </summary>
        public BattleRemoteController(PersistenceManager persistenceManager)
        {
            this.persistenceManager = persistenceManager;
            dataProvider = Framework.Services.ServiceLocator.Instance.GetService<DataProvider>();
        }

        public void StartBattleTracker(BattleController battleController)
        {
            this.battleController = battleController;
            battleTracker = new BattleTracker();
            // Only the first min(slot count, assigned hero count) assigned heroes are tracked, in
            // list order. For example, 5 slots with 3 heroes tracks 3 heroes, while 3 slots with 4
            // heroes drops the fourth.
            List<HeroController> allPlayerAssignedHeroControllers = battleController.GetAllAssignedHeros(BattleSide.PLAYER);
            List<BattleSlot> allPlayerBattleSlots = battleController.GetAllBattleSlots(BattleSide.PLAYER);
            for (int i = 0; i < allPlayerBattleSlots.Count; i++)
            {
                if (i < allPlayerAssignedHeroControllers.Count)
                {
                    TrackHeroController(allPlayerAssignedHeroControllers[i]);
                }
            }
            
            // Reserve hero ids go only into the id list, after the tracked heroes, and skip the
            // duplicate check that TrackHeroController applies. They get no unique id, spell
            // counter or stats, so they can appear in TrackBattleEnd's fourth and fifth hero id
            // fields but never in the per-hero stats.
            foreach (GameEntity hero in battleController.playerReserves)
            {
                battleTracker.playerAssignedHeroesIds.Add(hero.gameObject.id);
            }

            List<HeroController> allEnemyAssignedHeroControllers = battleController.GetAllAssignedHeros(BattleSide.ENEMY);
            List<BattleSlot> allEnemyBattleSlots = battleController.GetAllBattleSlots(BattleSide.ENEMY);
            for (int i = 0; i < allEnemyBattleSlots.Count; i++)
            {
                if (i < allEnemyAssignedHeroControllers.Count)
                {
                    TrackHeroController(allEnemyAssignedHeroControllers[i]);
                }
            }

            // Enemy reserves add their RemoteCombatData ids, also appended without a duplicate
            // check.
            foreach (RemoteCombatData hero in battleController.enemyReserves)
            {
                battleTracker.opponentAssignedHeroesIds.Add(hero.id);
            }
        }

        /// <summary>
        /// Appends one entry to each of a side's parallel lists (unique id, spell count starting at
        /// zero, gear list, experience, star level, promotion level, hero power), so index i
        /// describes the same hero in all of them. The hero id list is the exception: it skips ids
        /// already present, so two heroes with the same id add only one entry there.
        /// </summary>
        public void TrackHeroController(HeroController heroController)
        {
            if (heroController.BattleSide == BattleSide.PLAYER) {
                battleTracker.playerAssignedHeroesUniqueId.Add(heroController.UniqueId);
                battleTracker.playerSpellUsage.Add(0);

                if (!battleTracker.playerAssignedHeroesIds.Contains(heroController.HeroEntity.gameObject.id))
                {
                    battleTracker.playerAssignedHeroesIds.Add(heroController.HeroEntity.gameObject.id);
                }

                battleTracker.playerGearIds.Add(heroController.heroStats.GearList);
                battleTracker.playerExperience.Add(heroController.heroStats.experience);
                battleTracker.playerStarLevel.Add(heroController.heroStats.starLevel);
                battleTracker.playerPromotionLevel.Add(heroController.heroStats.promotionLevel);

                // Hero power is computed once, from the stats as they are at tracking time.
                int playerHeroPower = dataProvider.GetHeroPower(heroController.HeroEntity.gameObject.type, heroController.heroStats.experience,
                                                                heroController.heroStats.promotionLevel, heroController.heroStats.starLevel,
                                                                heroController.heroStats.GearList);
                battleTracker.playerHeroPower.Add(playerHeroPower);

                // Counts every tracked hero, including repeats of the same hero id.
                battleTracker.playerTotalUsedHeroes++;
            }
            else
            {
                battleTracker.opponentAssignedHeroesUniqueIds.Add(heroController.UniqueId);
                battleTracker.opponentSpellUsage.Add(0);

                
                if (! battleTracker.opponentAssignedHeroesIds.Contains(heroController.HeroEntity.gameObject.id))
                {
                    battleTracker.opponentAssignedHeroesIds.Add(heroController.HeroEntity.gameObject.id);
                }

                battleTracker.opponentGearIds.Add(heroController.heroStats.GearList);
                battleTracker.opponentExperience.Add(heroController.heroStats.experience);
                battleTracker.opponentStarLevel.Add(heroController.heroStats.starLevel);
                battleTracker.opponentPromotionLevel.Add(heroController.heroStats.promotionLevel);

                int opponentHeroPower = dataProvider.GetHeroPower(heroController.HeroEntity.gameObject.type, heroController.heroStats.experience,
                                                                heroController.heroStats.promotionLevel, heroController.heroStats.starLevel,
                                                                heroController.heroStats.GearList);
                battleTracker.opponentHeroPower.Add(opponentHeroPower);

                battleTracker.opponentTotalUsedHeroes++;
            }
        }

        public void SetBattleDuration(float duration)
        {
            battleTracker.duration = duration;
        }

        /// <summary>
        /// Searches player unique ids before opponent ones and increments the counter at the first
        /// match. An id tracked on neither side is ignored.
        /// </summary>
        public void UpdateSkillUsageForBattleTracker(long uniqueId)
        {
            for (int i = 0; i < battleTracker.playerAssignedHeroesUniqueId.Count; i++)
            {
                if (battleTracker.playerAssignedHeroesUniqueId[i] == uniqueId)
                {
                    battleTracker.playerSpellUsage[i]++;
                    return;
                }
            }

            for (int i = 0; i < battleTracker.opponentAssignedHeroesUniqueIds.Count; i++)
            {
                if (battleTracker.opponentAssignedHeroesUniqueIds[i] == uniqueId)
                {
                    battleTracker.opponentSpellUsage[i]++;
                    return;
                }
            }
        }


        /// <summary>
        /// Reports the dungeon funnel's battle_end step from the saved dungeon team data rather
        /// than from the battle tracker, using the attacked member's dungeon level. The fifth list
        /// argument is always an empty list.
        /// </summary>
        public void TrackBattleEndDungeon(bool win, string lootId)
        {
           PlayerData playerData = this.dataProvider.GetPlayerData();

            Tracker.MultiplayerTracker.TrackDungeonFunnel("battle_end", playerData.playerDungeonCampaignData.dungeonTeamHeroes.Count, win ? "success" : "fail",
                                                           battleController.memberToAttack.GetDungeonCampaignData().dungeonLevel,
                                                           playerData.playerDungeonCampaignData.dungeonTeamHeroes,
                                                           new List<int>(),
                                                           playerData.playerDungeonCampaignData.dungeonCampaingHeroeHps, lootId);
        }

        /// <summary>
        /// Flattens the tracker into fixed fields for up to five heroes per side: hero ids, spell
        /// uses, three gear ids each, experience, star level, promotion level and hero power. These
        /// are followed by six expedition item ids per side and the battle summary values. Missing
        /// string fields become empty and missing numbers become -1, so a side with two heroes
        /// sends -1 in the last three slots of each stat.
        /// </summary>
        public void TrackBattleEnd(string rewardId, bool win, string playerId, string memberToAttackId, int xpReward)
        {
            bool hasPlayerHero1;
            bool hasPlayerHero2;
            bool hasPlayerHero3;
            bool hasPlayerHeroId4;
            bool hasPlayerHeroId5;
            bool hasPlayerHero4;
            bool hasPlayerHero5;
            bool hasEnemyHero1;
            bool hasEnemyHero2;
            bool hasEnemyHero3;
            bool hasEnemyHeroId4;
            bool hasEnemyHeroId5;
            bool hasEnemyHero4;
            bool hasEnemyHero5;

            // These flags use the unique-id list, which only TrackHeroController fills, so they
            // guard every index into the parallel stat lists.
            hasPlayerHero1 = battleTracker.playerAssignedHeroesUniqueId.Count > 0;
            hasPlayerHero2 = battleTracker.playerAssignedHeroesUniqueId.Count > 1;
            hasPlayerHero3 = battleTracker.playerAssignedHeroesUniqueId.Count > 2;
            // The fourth and fifth hero id fields are gated on the id list instead. That list can
            // be longer than the unique-id list because reserve ids are appended to it.
            hasPlayerHeroId4 = battleTracker.playerAssignedHeroesIds.Count > 3; 
            hasPlayerHeroId5 = battleTracker.playerAssignedHeroesIds.Count > 4; 
            hasPlayerHero4 = battleTracker.playerAssignedHeroesUniqueId.Count > 3;
            hasPlayerHero5 = battleTracker.playerAssignedHeroesUniqueId.Count > 4;

            hasEnemyHero1 = battleTracker.opponentAssignedHeroesUniqueIds.Count > 0;
            hasEnemyHero2 = battleTracker.opponentAssignedHeroesUniqueIds.Count > 1;
            hasEnemyHero3 = battleTracker.opponentAssignedHeroesUniqueIds.Count > 2;
            hasEnemyHeroId4 = battleTracker.opponentAssignedHeroesIds.Count > 3;
            hasEnemyHeroId5 = battleTracker.opponentAssignedHeroesIds.Count > 4;
            hasEnemyHero4 = battleTracker.opponentAssignedHeroesUniqueIds.Count > 3;
            hasEnemyHero5 = battleTracker.opponentAssignedHeroesUniqueIds.Count > 4;
            
            // Winner id and role follow the local result. On a win, the player's id is sent with
            // "attacker"; on a loss, the attacked member's id is sent with "defender". The trophy
            // fields read the current persisted count and defenderTrophies, which
            // DoCombatEndAwards sets, so that call must come first for both to reflect this
            // battle.
            Tracker.MultiplayerTracker.TrackBattleEnd(
                hasPlayerHero1 ? battleTracker.playerAssignedHeroesIds[0] : string.Empty,
                hasPlayerHero2 ? battleTracker.playerAssignedHeroesIds[1] : string.Empty,
                hasPlayerHero3 ? battleTracker.playerAssignedHeroesIds[2] : string.Empty,
                hasPlayerHeroId4 ? battleTracker.playerAssignedHeroesIds[3] : string.Empty,
                hasPlayerHeroId5 ? battleTracker.playerAssignedHeroesIds[4] : string.Empty,
                hasEnemyHero1 ? battleTracker.opponentAssignedHeroesIds[0] : string.Empty,
                hasEnemyHero2 ? battleTracker.opponentAssignedHeroesIds[1] : string.Empty,
                hasEnemyHero3 ? battleTracker.opponentAssignedHeroesIds[2] : string.Empty,
                hasEnemyHeroId4 ? battleTracker.opponentAssignedHeroesIds[3] : string.Empty,
                hasEnemyHeroId5 ? battleTracker.opponentAssignedHeroesIds[4] : string.Empty,
                hasPlayerHero1 ? battleTracker.playerSpellUsage[0] : -1,
                hasPlayerHero2 ? battleTracker.playerSpellUsage[1] : -1,
                hasPlayerHero3 ? battleTracker.playerSpellUsage[2] : -1,
                hasPlayerHero4 ? battleTracker.playerSpellUsage[3] : -1,
                hasPlayerHero5 ? battleTracker.playerSpellUsage[4] : -1,
                hasEnemyHero1 ? battleTracker.opponentSpellUsage[0] : -1,
                hasEnemyHero2 ? battleTracker.opponentSpellUsage[1] : -1,
                hasEnemyHero3 ? battleTracker.opponentSpellUsage[2] : -1,
                hasEnemyHero4 ? battleTracker.opponentSpellUsage[3] : -1,
                hasEnemyHero5 ? battleTracker.opponentSpellUsage[4] : -1,
                hasPlayerHero1 && battleTracker.playerGearIds[0].Count > 0 ? battleTracker.playerGearIds[0][0] : string.Empty,
                hasPlayerHero1 && battleTracker.playerGearIds[0].Count > 1 ? battleTracker.playerGearIds[0][1] : string.Empty,
                hasPlayerHero1 && battleTracker.playerGearIds[0].Count > 2 ? battleTracker.playerGearIds[0][2] : string.Empty,
                hasPlayerHero2 && battleTracker.playerGearIds[1].Count > 0 ? battleTracker.playerGearIds[1][0] : string.Empty,
                hasPlayerHero2 && battleTracker.playerGearIds[1].Count > 1 ? battleTracker.playerGearIds[1][1] : string.Empty,
                hasPlayerHero2 && battleTracker.playerGearIds[1].Count > 2 ? battleTracker.playerGearIds[1][2] : string.Empty,
                hasPlayerHero3 && battleTracker.playerGearIds[2].Count > 0 ? battleTracker.playerGearIds[2][0] : string.Empty,
                hasPlayerHero3 && battleTracker.playerGearIds[2].Count > 1 ? battleTracker.playerGearIds[2][1] : string.Empty,
                hasPlayerHero3 && battleTracker.playerGearIds[2].Count > 2 ? battleTracker.playerGearIds[2][2] : string.Empty,
                hasPlayerHero4 && battleTracker.playerGearIds[3].Count > 0 ? battleTracker.playerGearIds[3][0] : string.Empty,
                hasPlayerHero4 && battleTracker.playerGearIds[3].Count > 1 ? battleTracker.playerGearIds[3][1] : string.Empty,
                hasPlayerHero4 && battleTracker.playerGearIds[3].Count > 2 ? battleTracker.playerGearIds[3][2] : string.Empty,
                hasPlayerHero5 && battleTracker.playerGearIds[4].Count > 0 ? battleTracker.playerGearIds[4][0] : string.Empty,
                hasPlayerHero5 && battleTracker.playerGearIds[4].Count > 1 ? battleTracker.playerGearIds[4][1] : string.Empty,
                hasPlayerHero5 && battleTracker.playerGearIds[4].Count > 2 ? battleTracker.playerGearIds[4][2] : string.Empty,
                hasEnemyHero1 && battleTracker.opponentGearIds[0].Count > 0 ? battleTracker.opponentGearIds[0][0] : string.Empty,
                hasEnemyHero1 && battleTracker.opponentGearIds[0].Count > 1 ? battleTracker.opponentGearIds[0][1] : string.Empty,
                hasEnemyHero1 && battleTracker.opponentGearIds[0].Count > 2 ? battleTracker.opponentGearIds[0][2] : string.Empty,
                hasEnemyHero2 && battleTracker.opponentGearIds[1].Count > 0 ? battleTracker.opponentGearIds[1][0] : string.Empty,
                hasEnemyHero2 && battleTracker.opponentGearIds[1].Count > 1 ? battleTracker.opponentGearIds[1][1] : string.Empty,
                hasEnemyHero2 && battleTracker.opponentGearIds[1].Count > 2 ? battleTracker.opponentGearIds[1][2] : string.Empty,
                hasEnemyHero3 && battleTracker.opponentGearIds[2].Count > 0 ? battleTracker.opponentGearIds[2][0] : string.Empty,
                hasEnemyHero3 && battleTracker.opponentGearIds[2].Count > 1 ? battleTracker.opponentGearIds[2][1] : string.Empty,
                hasEnemyHero3 && battleTracker.opponentGearIds[2].Count > 2 ? battleTracker.opponentGearIds[2][2] : string.Empty,
                hasEnemyHero4 && battleTracker.opponentGearIds[3].Count > 0 ? battleTracker.opponentGearIds[3][0] : string.Empty,
                hasEnemyHero4 && battleTracker.opponentGearIds[3].Count > 1 ? battleTracker.opponentGearIds[3][1] : string.Empty,
                hasEnemyHero4 && battleTracker.opponentGearIds[3].Count > 2 ? battleTracker.opponentGearIds[3][2] : string.Empty,
                hasEnemyHero5 && battleTracker.opponentGearIds[4].Count > 0 ? battleTracker.opponentGearIds[4][0] : string.Empty,
                hasEnemyHero5 && battleTracker.opponentGearIds[4].Count > 1 ? battleTracker.opponentGearIds[4][1] : string.Empty,
                hasEnemyHero5 && battleTracker.opponentGearIds[4].Count > 2 ? battleTracker.opponentGearIds[4][2] : string.Empty,
                hasPlayerHero1 ? battleTracker.playerExperience[0] : -1,
                hasPlayerHero2 ? battleTracker.playerExperience[1] : -1,
                hasPlayerHero3 ? battleTracker.playerExperience[2] : -1,
                hasPlayerHero4 ? battleTracker.playerExperience[3] : -1,
                hasPlayerHero5 ? battleTracker.playerExperience[4] : -1,
                hasEnemyHero1 ? battleTracker.opponentExperience[0] : -1,
                hasEnemyHero2 ? battleTracker.opponentExperience[1] : -1,
                hasEnemyHero3 ? battleTracker.opponentExperience[2] : -1,
                hasEnemyHero4 ? battleTracker.opponentExperience[3] : -1,
                hasEnemyHero5 ? battleTracker.opponentExperience[4] : -1,
                hasPlayerHero1 ? battleTracker.playerStarLevel[0] : -1,
                hasPlayerHero2 ? battleTracker.playerStarLevel[1] : -1,
                hasPlayerHero3 ? battleTracker.playerStarLevel[2] : -1,
                hasPlayerHero4 ? battleTracker.playerStarLevel[3] : -1,
                hasPlayerHero5 ? battleTracker.playerStarLevel[4] : -1,
                hasEnemyHero1 ? battleTracker.opponentStarLevel[0] : -1,
                hasEnemyHero2 ? battleTracker.opponentStarLevel[1] : -1,
                hasEnemyHero3 ? battleTracker.opponentStarLevel[2] : -1,
                hasEnemyHero4 ? battleTracker.opponentStarLevel[3] : -1,
                hasEnemyHero5 ? battleTracker.opponentStarLevel[4] : -1,
                hasPlayerHero1 ? battleTracker.playerPromotionLevel[0] : -1,
                hasPlayerHero2 ? battleTracker.playerPromotionLevel[1] : -1,
                hasPlayerHero3 ? battleTracker.playerPromotionLevel[2] : -1,
                hasPlayerHero4 ? battleTracker.playerPromotionLevel[3] : -1,
                hasPlayerHero5 ? battleTracker.playerPromotionLevel[4] : -1,
                hasEnemyHero1 ? battleTracker.opponentPromotionLevel[0] : -1,
                hasEnemyHero2 ? battleTracker.opponentPromotionLevel[1] : -1,
                hasEnemyHero3 ? battleTracker.opponentPromotionLevel[2] : -1,
                hasEnemyHero4 ? battleTracker.opponentPromotionLevel[3] : -1,
                hasEnemyHero5 ? battleTracker.opponentPromotionLevel[4] : -1,

                hasPlayerHero1 ? battleTracker.playerHeroPower[0] : -1,
                hasPlayerHero2 ? battleTracker.playerHeroPower[1] : -1,
                hasPlayerHero3 ? battleTracker.playerHeroPower[2] : -1,
                hasPlayerHero4 ? battleTracker.playerHeroPower[3] : -1,
                hasPlayerHero5 ? battleTracker.playerHeroPower[4] : -1,
                hasEnemyHero1 ? battleTracker.opponentHeroPower[0] : -1,
                hasEnemyHero2 ? battleTracker.opponentHeroPower[1] : -1,
                hasEnemyHero3 ? battleTracker.opponentHeroPower[2] : -1,
                hasEnemyHero4 ? battleTracker.opponentHeroPower[3] : -1,
                hasEnemyHero5 ? battleTracker.opponentHeroPower[4] : -1,

                battleController.PlayerExpeditionItems.Count > 0 ? battleController.PlayerExpeditionItems[0].id : string.Empty, 
                battleController.PlayerExpeditionItems.Count > 1 ? battleController.PlayerExpeditionItems[1].id : string.Empty, 
                battleController.PlayerExpeditionItems.Count > 2 ? battleController.PlayerExpeditionItems[2].id : string.Empty,
                battleController.PlayerExpeditionItems.Count > 3 ? battleController.PlayerExpeditionItems[3].id : string.Empty,
                battleController.PlayerExpeditionItems.Count > 4 ? battleController.PlayerExpeditionItems[4].id : string.Empty,
                battleController.PlayerExpeditionItems.Count > 5 ? battleController.PlayerExpeditionItems[5].id : string.Empty,
                battleController.EnemyExpeditionItems.Count > 0 ? battleController.EnemyExpeditionItems[0].id : string.Empty, 
                battleController.EnemyExpeditionItems.Count > 1 ? battleController.EnemyExpeditionItems[1].id : string.Empty, 
                battleController.EnemyExpeditionItems.Count > 2 ? battleController.EnemyExpeditionItems[2].id : string.Empty,
                battleController.EnemyExpeditionItems.Count > 3 ? battleController.EnemyExpeditionItems[3].id : string.Empty,
                battleController.EnemyExpeditionItems.Count > 4 ? battleController.EnemyExpeditionItems[4].id : string.Empty,
                battleController.EnemyExpeditionItems.Count > 5 ? battleController.EnemyExpeditionItems[5].id : string.Empty,
                rewardId,
                battleTracker.duration,
                win ? playerId : memberToAttackId,
                win ? "attacker" : "defender",
                persistenceManager.GetNumPlayerTrophies(),
                battleTracker.defenderTrophies,
                battleTracker.playerTotalUsedHeroes,
                battleTracker.opponentTotalUsedHeroes,
                xpReward
            );

        }

        /// <summary>
        /// The winner's base reward shrinks as the winner's lead grows: base = round(-coeff1 +
        /// coeff2 / (1 + literal^(coeff4 * diff))), which is then scaled by the star fraction. With
        /// equal trophies, diff is 0 and the power is 1, so base = round(-0.63599 + 30.03533) = 29;
        /// with 2 of 3 stars, 29 * 0.667 = 19.33, which rounds to 19. A diff of -1000 gives about
        /// 59, and a diff of +1000 gives 0.
        /// </summary>
        public int GetWinTrophies(int playerTrophies, int enemyTrophies, int currPlayersStars, int totalPlayerStars)
        {
            int diff = playerTrophies - enemyTrophies;
            int baseTrophies = Mathf.RoundToInt(-coeff1 + coeff2 / (1f + Mathf.Pow(2.69598464f, coeff4 * diff)));
            // Both star counts are cast to float, so 2 of 3 gives 0.667 instead of the 0 that
            // integer division would give.
            float starPct = (float)(currPlayersStars) / (float)(totalPlayerStars);

            // The clamp stops a negative base, which appears once the winner leads by roughly
            // 2000, from taking trophies away on a win.
            return Mathf.Clamp(Mathf.RoundToInt(baseTrophies * starPct), 0, int.MaxValue);
        }

        /// <summary>
        /// Mirror curve for the loser: base = round(lCoeff1 - lCoeff2 / (1 + literal^(lCoeff4 *
        /// diff))) grows as the loser's lead grows, so a favoured player loses more. With diff 0,
        /// 39.0907 - 19.53095 = 19.56, which rounds to 20; with 3 of 3 opposing stars the result is
        /// -20. A diff of +1000 gives about -39, and a diff of -1000 gives 0.
        /// </summary>
        public int GetLoseTrophies(int playerTrophies, int enemyTrophies, int otherPlayerStars, int totalOtherPlayerStars)
        {
            int diff = playerTrophies - enemyTrophies;
            int baseTrophies = Mathf.RoundToInt(lCoeff1 - lCoeff2 / (1f + Mathf.Pow(2.69925213f, lCoeff4 * diff)));
            float starPct = (float)(otherPlayerStars) / (float)(totalOtherPlayerStars);

            // The star fraction uses the opposing side's stars, and the clamped magnitude is
            // negated, so the result is never positive.
            return -Mathf.Clamp(Mathf.RoundToInt(baseTrophies * starPct), 0, int.MaxValue);
        }

        /// <summary>
        /// Settles trophies only for online attacks. Both deltas are computed from the winner's and
        /// the loser's own perspective. The opponent's new total is stored for reporting, the
        /// player's total is persisted and mirrored into PlayerData, the popup text is set, and the
        /// result is sent to the backend.
        /// </summary>
        public void DoCombatEndAwards(BattleSide winnerSide, MemberAttackDetails memberToAttack, int currPlayersStars,
                                     int currOpponentStars,  int totalPlayerStars, int totalOpponentStars)
        {
            // Only do the calculations/rewards when the player did attack somebody online
            // ignore when we attacking the Saga NPC campaign
            if (memberToAttack.IsSagaCampaign() || memberToAttack.IsDungeon())
            {
                return;
            }

            // The local player's id comes from the backend auth utility, and the attacked member's
            // id fills the other role.
            string winnerPlayerId = (winnerSide == BattleSide.PLAYER) ? BrataRen.Framework.Services.GameBackend.GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID() : memberToAttack.id;
            string loserPlayerId = (winnerSide == BattleSide.PLAYER) ? memberToAttack.id : BrataRen.Framework.Services.GameBackend.GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID();

            // memberToAttack.trophiesReward serves as the opponent's trophy count. The winner's
            // trophies, stars and star total always come first, so GetWinTrophies sees diff as
            // winner minus loser.
            int winTrophies = (winnerSide == BattleSide.PLAYER) ? GetWinTrophies(persistenceManager.GetNumPlayerTrophies(), memberToAttack.trophiesReward, currPlayersStars, totalPlayerStars) :
                                                                  GetWinTrophies(memberToAttack.trophiesReward, persistenceManager.GetNumPlayerTrophies(), currOpponentStars, totalOpponentStars);
            // Here the loser's own count comes first, and the star fraction uses the winner's
            // stars, so a full-star win costs the loser the whole base.
            int loseTrophies = (winnerSide != BattleSide.PLAYER) ? GetLoseTrophies(persistenceManager.GetNumPlayerTrophies(), memberToAttack.trophiesReward, currOpponentStars, totalOpponentStars) :
                                                                   GetLoseTrophies(memberToAttack.trophiesReward, persistenceManager.GetNumPlayerTrophies(), currPlayersStars, totalPlayerStars);

            // The opponent's total after the result: it adds loseTrophies (never positive) when
            // the player wins, and winTrophies otherwise.
            battleTracker.defenderTrophies = memberToAttack.trophiesReward + ((winnerSide == BattleSide.PLAYER) ? loseTrophies : winTrophies);
            // The player's new total is persisted before being read back below.
            // PlayerData.cachedTrophies reads it, and so does TrackBattleEnd if called afterwards.
            persistenceManager.CacheTrophyCount(persistenceManager.GetNumPlayerTrophies() + ((winnerSide == BattleSide.PLAYER) ? winTrophies : loseTrophies));

            PlayerData playerData = dataProvider.GetData<PlayerData>("playerData");
            playerData.cachedTrophies = persistenceManager.GetNumPlayerTrophies();

            int trophyReward = (winnerSide == BattleSide.PLAYER) ? winTrophies : loseTrophies;

            // A '+' is prefixed to zero or positive rewards, while negatives already carry '-'. So
            // 19 shows as +19, 0 as +0 and -20 as -20.
            UIDataContext.instance.SetValue("ui.popup.attack.trophiesReward", (trophyReward < 0 ? string.Empty : "+") + trophyReward);


            // Both deltas and both ids go to the backend. Success and failure are only logged, so
            // a failed send leaves the local trophy change in place.
            RemoteMessageController.SendCombatResult(
                                                winnerPlayerId, loserPlayerId, winTrophies, loseTrophies,
                                                BrataRen.Framework.Services.GameBackend.GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID(),
                                                memberToAttack.id,
                                                gsData =>
                                                {
                                                    Debug.LogFormat("[{0}] Send combat results successfully {1}", GetType(), gsData.JSON);
                                                },
                                                exception =>
                                                {
                                                    Debug.Log(exception.Message);
                                                }
                                            );
        }
    }
}
