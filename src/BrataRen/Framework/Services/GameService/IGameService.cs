using System;
using UnityEngine.SocialPlatforms;

namespace BrataRen.Framework.Services.GameService
{
    /// <summary>
    /// Game service interface.
    /// </summary>
    public interface IGameService : IProvider
    {
        /// <summary>
        /// Raises the on authorize event.
        /// This gets called once authorisation from google play services
        /// has completed.
        /// </summary>
        event EventHandler OnAuthenticate;

        /// <summary>
        /// Raises the on rank acquired even.
        /// This gets called once we've requested player's rank from google play services.
        /// You can subscribe to this event and specify your own behaviour when we've 
        /// gotten the rank information.
        /// </summary>
        event EventHandler<RankContainer> OnRankAcquired;

        /// <summary>
        /// Gets a value indicating if the player is authenticated with the google play services.
        /// </summary>
        bool isAuthenticated { get; }

        /// <summary>
        /// Gets the player rank.
        /// </summary>
        int PlayerRank { get; }

        /// <summary>
        /// Gets the total ranks.
        /// </summary>
        int TotalRanks { get; }

        /// <summary>
        /// Authenticate this game service.
        /// </summary>
        void Authenticate();

        /// <summary>
        /// Sign out from this game service.
        /// </summary>
        void SignOut();

        /// <summary>
        /// Load the achievements.
        /// </summary>
        void ShowAchievements();

        /// <summary>
        /// Load the cloud leaderboard.
        /// </summary>
        void ShowLeaderboard();

        /// <summary>
        /// Adds the average score to the leaderboard.
        /// </summary>
        /// <param name="score">Score.</param>
        void PostScore(long score);

		/// <summary>
		/// Sync data from this service to player's local storage.
		/// </summary>
		void SyncPlayerData();

		/// <summary>
		/// Loads the current progress of all reported achievements.
		/// </summary>
		/// <param name="callback">Callback.</param>
		void LoadReportedAchievements(Action<IAchievement[]> callback);

		/// <summary>
		/// Loads the name, description and other metadata of the achievements defined in the Leaderboards&Achievements screen.
		/// </summary>
		/// <param name="callback">Callback.</param>
		void LoadAllAchievements(Action<IAchievementDescription[]> callback);
    }
}
