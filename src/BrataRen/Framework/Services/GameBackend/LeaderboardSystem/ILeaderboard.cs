/*
 * Leaderboard contract for a named board. Update refreshes its Rankings list and SetScore writes
 * to it, and both report through success and error callbacks. Each Update overload adds one
 * argument to the one before it: a leaderboard index, then an around-me flag, then a social flag.
 * Callers set Name, call an Update overload, and read Rankings after onSuccess runs.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.LeaderboardSystem
{
    /// <summary>
    /// Rankings has only a getter, so the list can be read through this interface but not replaced,
    /// while Name can be set before an Update call. No operation returns a result directly; results
    /// arrive only through the callbacks, and SetScore sends a score, a status ID and a display
    /// name together.
    /// </summary>
    public interface ILeaderboard
    {
        /// <summary>
        /// The rankings.
        /// </summary>
        List<Ranking> Rankings { get; }

        /// <summary>
        /// The name.
        /// </summary>
        string Name {get;set;}


        /// <summary>
        /// Updates this leaderboard.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        void Update(Action onSuccess, Action<GameBackendServiceException> onError);


        /// <summary>
        /// Updates this leaderboard.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        /// <param name="leaderboardIndex">Index of leaderboard associated to a social network. Level 2</param>
        void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex);
            

        /// <summary>
        /// Updates this leaderboard.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        /// <param name="leaderboardIndex">Index of leaderboard associated to a social network. Level 2</param>
        /// <param name="isAroundMeLeaderboard">Is around me leaderboard.</param>
        void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex, bool isAroundMeLeaderboard);

        /// <summary>
        /// Updates this leaderboard.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        /// <param name="leaderboardIndex">Index of leaderboard associated to a social network. Level 2</param>
        /// <param name="isAroundMeLeaderboard">Is around me leaderboard.</param>
        /// <param name="isSocial">Is social leaderboard.</param>
        void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex, bool isAroundMeLeaderboard, bool isSocial);

        /// <summary>
        /// Sets the score.
        /// </summary>
        /// <param name="score">Score.</param>
        /// <param name="statusID">Status identifier.</param>
        /// <param name="displayName">Display name.</param>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        void SetScore(int score, int statusID, string displayName, Action onSuccess, Action<GameBackendServiceException> onError);
    }
}
