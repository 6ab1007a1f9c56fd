/*
 * Sends multiplayer analytics events for battles, dungeons, tournaments, chat, nicknames and
 * ranks, each as an event name plus a string details dictionary. Initialize fetches the analytics
 * service once, and every method here uses it directly afterwards. BattleFunnel creates a battle
 * id on its "battle_clicked" step and keeps it in static state, so later funnel steps and
 * TrackBattleEnd report the same id. Optional numeric values use negative numbers to mean absent.
 */
using System.Collections.Generic;
using Data = BrataRen.MergeKingdom.Data;
using Battle = BrataRen.MergeKingdom.Battle;
using Framework = BrataRen.Framework;
using System.Globalization;

namespace BrataRen.MergeKingdom.Tracker
{
    public static class MultiplayerTracker
    {
        static Framework.Services.Analytics.IAnalyticsService analytics = null;
        static bool initialized = false;
        /// <summary>
        /// Id of the latest battle opened by a "battle_clicked" step; null until the first such
        /// step.
        /// </summary>
        static string battleId;

        public static void Initialize()
        {
            if (initialized)
                return;

            analytics = Framework.Services.ServiceLocator.Instance.GetService<Framework.Services.Analytics.IAnalyticsService>();

            initialized = true;
        }

        /// <summary>
        /// Trophy and power arguments default to -1, which leaves them out; zero is still sent.
        /// </summary>
        public static void BattleFunnel(string attackerId, string defenderId, string step, int attackerTrophies = -1,
            int defenderTrophies = -1, int attackerHeroPower = -1, int defenderHeroPower = -1)
        {
            // Only a click starts a new battle id; every other step reuses the last one created.
            if (step.Equals("battle_clicked"))
            {
                battleId = System.Guid.NewGuid().ToString();
            }
            string eventName = "battle_funnel";
            var details = new Dictionary<string, string>();
            details.Add("user_id_attack", attackerId);
            details.Add("user_id_defence", defenderId);
            details.Add("step", step);
            details.Add("battle_id", battleId);
            if (attackerTrophies >= 0)
            {
                details.Add("attacker_trophy", attackerTrophies.ToString());
            }
            if (defenderTrophies >= 0)
            {
                details.Add("defender_trophy", defenderTrophies.ToString());
            }
            if (attackerHeroPower >= 0)
            {
                details.Add("attacker_power", attackerHeroPower.ToString());
            }
            if (defenderHeroPower >= 0)
            {
                details.Add("defender_power", defenderHeroPower.ToString());
            }
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Track every run in the Dungeon
        /// </summary>
        public static void TrackDungeonFunnel(string type, int totalHeroes, string results, int dungeonLevel, List<string> heroesId,
            List<int> starLevels, List<Data.DungeonCampaingHeroeHp> heroesHp, string lootId)
        {
            string eventName = "dungeon";
            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("total_heroes", totalHeroes.ToString());
            if (!string.IsNullOrEmpty(results))
                details.Add("result", results);
            details.Add("level", dungeonLevel.ToString());
            if (!string.IsNullOrEmpty(lootId))
                details.Add("loot_id", lootId);
            // Hero slots are numbered from 1, and each hero's health comes from the heroesHp entry
            // whose heroId matches, so every id in heroesId needs an entry there.
            int counter = 1;
            foreach (var heroId in heroesId)
            {
                details.Add(string.Format("hero_{0}", counter), heroId);
                details.Add(string.Format("hero_{0}_health", counter), heroesHp.Find(h => h.heroId == heroId).hpPercentage.ToString());
                counter++;
            }
            // Star levels restart numbering at 1 and follow list order, separately from the hero
            // loop above.
            counter = 1;
            foreach (var starLevel in starLevels)
            {
                details.Add(string.Format("heroe_star_level_{0}", counter), starLevel.ToString());
                counter++;
            }

            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Tracked when player gets to the SummaryView
        /// </summary>
        public static void TrackBattleEnd(Battle.BattleSummaryData.SummaryTeamData playerTeamData, Battle.BattleSummaryData.SummaryTeamData opponentTeamData,
            string battleReward, float duration, string winnerId, string winner, int attackerTrophies, int defenderTrophies, float xpGained, Data.DataProvider dataProvider)
        {
            string eventName = "battle_end";
            var details = new Dictionary<string, string>();
            // Reuses the id from the last "battle_clicked" funnel step, tying this summary to that
            // funnel.
            details.Add("battle_id", battleId);
            int counter = 1;
            // The player's team is always reported under attacker_ keys and the opponent under
            // defender_ keys, each hero numbered from 1 with six values, e.g., the second player
            // hero gives attacker_hero_id_2 through attacker_hero_power_2.
            foreach (var hero in playerTeamData.Heroes)
            {
                details.Add("attacker_hero_id_" + counter, hero.HeroID);
                details.Add("attacker_hero_skill_" + counter, hero.NumUltimates.ToString());
                details.Add("attacker_star_level_" + counter, hero.DataReceivedFromCamp.heroCalculationData.starLevel.ToString());
                details.Add("attacker_promotion_level_" + counter, hero.DataReceivedFromCamp.heroCalculationData.promotionLevel.ToString());
                details.Add("attacker_experience_" + counter, hero.DataReceivedFromCamp.heroCalculationData.experience.ToString());
                // Power is computed by the passed data provider from the same calculation data
                // whose star, promotion and experience are sent above.
                int heroPower = dataProvider.GetHeroPower(hero.DataReceivedFromCamp.heroCalculationData);
                details.Add("attacker_hero_power_" + counter, heroPower.ToString());
                counter++;
            }
            counter = 1;
            foreach (var hero in opponentTeamData.Heroes)
            {
                details.Add("defender_hero_id_" + counter, hero.HeroID);
                details.Add("defender_hero_skill_" + counter, hero.NumUltimates.ToString());
                details.Add("defender_star_level_" + counter, hero.DataReceivedFromCamp.heroCalculationData.starLevel.ToString());
                details.Add("defender_promotion_level_" + counter, hero.DataReceivedFromCamp.heroCalculationData.promotionLevel.ToString());
                details.Add("defender_experience_" + counter, hero.DataReceivedFromCamp.heroCalculationData.experience.ToString());
                int heroPower = dataProvider.GetHeroPower(hero.DataReceivedFromCamp.heroCalculationData);
                details.Add("defender_hero_power_" + counter, heroPower.ToString());
                counter++;
            }
            details.Add("battle_reward", battleReward);
            // Invariant culture keeps a dot as the decimal separator, e.g., 12.5 stays "12.5" on
            // any device locale, unlike the culture-dependent floats in GameTracker.
            details.Add("duration", duration.ToString(CultureInfo.InvariantCulture));
            details.Add("winner_id", winnerId);
            // Trophies are always sent here, unlike in BattleFunnel, where negative values are
            // omitted.
            details.Add("attacker_trophy", attackerTrophies.ToString());
            details.Add("defender_trophy", defenderTrophies.ToString());
            details.Add("xp_gained", xpGained.ToString(CultureInfo.InvariantCulture));
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Tracked every reward given for a Tournement
        /// </summary>
        public static void TournamentReward(string userId, int rank, string rewardId, int trophies)
        {
            string eventName = "tournament_reward";
            var details = new Dictionary<string, string>();
            details.Add("user_id", userId);
            details.Add("tournament_rank", rank.ToString());
            details.Add("reward", rewardId);
            details.Add("trophies", trophies.ToString());
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Track each chat events (open chat, close, message, etc.)
        /// </summary>
        public static void Chat(string userId, string type)
        {
            string eventName = "chat";
            var details = new Dictionary<string, string>();
            details.Add("user_id", userId);
            details.Add("type", type);
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Track the nickname of the user
        /// </summary>
        public static void SetNickname(string nickname)
        {
            string eventName = "nickname";
            var details = new Dictionary<string, string>();
            details.Add("nick_name", nickname);
            analytics.TrackEvent(eventName, details);
        }

        public static void TrackRank(string type, string state, string previousRank, string newRank)
        {
            string eventName = "rank_status";
            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("state", state);
            details.Add("previous_rank", previousRank);
            details.Add("new_rank", newRank);
            analytics.TrackEvent(eventName, details);
        }
    }
}
