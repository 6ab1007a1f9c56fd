/*
 * Offline ILeaderboard that fills itself with four fixed sample players plus one current-player
 * row, with no network call. Update only checks that Name is set, then rebuilds the list and calls
 * onSuccess synchronously; SetScore edits the current player's row directly. Reading Rankings
 * sorts by score and renumbers ranks, so the order always follows the latest scores.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.GameBackend.Social;
namespace BrataRen.Framework.Services.GameBackend.LeaderboardSystem.Mock
{
  public class MockLeaderboard : ILeaderboard
  {
    private List<Ranking> _rankings;
    /// <summary>
    /// One shared object reused by every Update, so scores set with SetScore survive later updates.
    /// </summary>
    private Ranking _currentPlayersRanking;

    public MockLeaderboard()
    {
      _rankings = new List<Ranking>();
      _currentPlayersRanking = new Ranking(5, "Player Name", 0, 2, true);
    }

    public string Name { get; set; }

    public List<Ranking> Rankings
    {
      get {
        _rankings.Sort();
        // Ranks are rewritten from list position on every read, overriding the ranks given to the
        // constructors: the current player starts with score 0 and becomes rank 5, and after
        // SetScore(90) reads back as rank 2.
        for (int i = 0; i < _rankings.Count; i++) {
          _rankings[i].Rank = i + 1;
        }
        return _rankings;
      }
    }

    public void Update(Action onSuccess, Action<GameBackendServiceException> onError)
    {
      // The index and flags are ignored; every variant returns the same sample players.
      Update(onSuccess, onError, 0, false);
    }

    public void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex)
    {
      Update(onSuccess, onError, leaderboardIndex, false);
    }

    public void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex, bool isAroundMeLeaderboard)
    {
      if (Name == null || Name == string.Empty)
      {
        onError(new GameBackendServiceException("You must set a name for the leaderboard before updating its content."));
      }
      else
      {
        _rankings.Clear();
        Rankings.Add(new Ranking(1, "Player #1", 100, 2));
        Rankings.Add(new Ranking(2, "Player #2", 80, 2));
        Rankings.Add(new Ranking(3, "Player #3", 75, 2));
        Rankings.Add(new Ranking(4, "Player #4", 60, 2));
        Rankings.Add(_currentPlayersRanking);
        onSuccess();
      }
    }

    public void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex, bool isAroundMeLeaderboard, bool isSocial)
    {
      if (Name == null || Name == string.Empty)
      {
        onError(new GameBackendServiceException("You must set a name for the leaderboard before updating its content."));
      }
      else
      {
        _rankings.Clear();
        Ranking ranking1 = new Ranking(1, "Player #1", 100, 2);
        Ranking ranking2 = new Ranking(2, "Player #2", 80, 2);
        Ranking ranking3 = new Ranking(3, "Player #3", 75, 2);
        Ranking ranking4 = new Ranking(4, "Player #4", 60, 2);
        // When isSocial is false no SocialUser is assigned, but the shared current-player row
        // keeps one set by an earlier social update.
        if (isSocial) {
          ranking1.SocialUser = new SocialUser("1", "Player #1", true, null, false);
          ranking2.SocialUser = new SocialUser("2", "Player #2", false, null, false);
          ranking3.SocialUser = new SocialUser("3", "Player #3", false, null, false);
          ranking4.SocialUser = new SocialUser("4", "Player #4", false, null, false);
          _currentPlayersRanking.SocialUser = new SocialUser("5", "Player Name", true, null, false);
        }
        Rankings.Add(ranking1);
        Rankings.Add(ranking2);
        Rankings.Add(ranking3);
        Rankings.Add(ranking4);
        Rankings.Add(_currentPlayersRanking);
        onSuccess();
      }
    }

    public void SetScore(int score, int statusID, string displayName, Action onSuccess, Action<GameBackendServiceException> onError)
    {
      // The new score takes effect at the next Rankings read, which re-sorts this row into place.
      _currentPlayersRanking.Score = score;
      _currentPlayersRanking.StatusID = statusID;
      _currentPlayersRanking.PlayerName = displayName;
      onSuccess();
    }
  }
}
