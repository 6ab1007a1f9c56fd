/*
 * Loads a named leaderboard from GameSparks by sending a "getLeaderboard" log event, then rebuilds
 * Rankings from the rows the server script returns. It also sends the player's score, status and
 * display name with a "setScoreFromClient" event. All Update overloads funnel into the
 * five-argument one, which stores the index and flags in fields so the parameterless Update
 * repeats the last query. Before sending, the code needs an authenticated GameSparks session and a
 * user id, and Update also needs a non-empty Name; any failed check calls onError at once and
 * sends nothing. Results arrive asynchronously through the Send callback.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using BrataRen.Framework.Services.GameBackend.Social;
namespace BrataRen.Framework.Services.GameBackend.LeaderboardSystem.GameSparks
{
  public class GameSparksLeaderboard : ILeaderboard
  {
    /// <summary>
    /// Index, around-me and social flags of the last Update, replayed by the parameterless
    /// overload.
    /// </summary>
    private int _index;
    private bool _isAroundMeLeaderboard;
    private bool _isSocial;

    public GameSparksLeaderboard()
    {
      Rankings = new List<Ranking>();
    }

    public string Name { get; set; }

    public List<Ranking> Rankings { get; set; }

    public Ranking CurrentPlayersRanking { get; set; }

    /// <summary>
    /// Goes through the five-argument overload with the stored index and flags, so a social query
    /// is repeated as a social one.
    /// </summary>
    public void Update(Action onSuccess, Action<GameBackendServiceException> onError)
    {
      Update(onSuccess, onError, _index, _isAroundMeLeaderboard, _isSocial);
    }

    /// <summary>
    /// Resets the around-me and social choices to false; only the five-argument overload sets all
    /// three.
    /// </summary>
    public void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex)
    {
      Update(onSuccess, onError, leaderboardIndex, false);
    }

    public void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex, bool isAroundMeLeaderboard)
    {
      Update(onSuccess, onError, leaderboardIndex, isAroundMeLeaderboard, false);
    }

    public void Update(Action onSuccess, Action<GameBackendServiceException> onError, int leaderboardIndex, bool isAroundMeLeaderboard, bool isSocial)
    {
      // The query is stored before validation, so even a call that fails its checks changes what
      // the parameterless Update will repeat.
      _index = leaderboardIndex;
      _isAroundMeLeaderboard = isAroundMeLeaderboard;
      _isSocial = isSocial;
      if (Name == null || Name == string.Empty)
      {
        onError(new GameBackendServiceException("You must set a name for the leaderboard before updating its content."));
      }
      else if (!GS.Authenticated)
      {
        onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
      }
      else
      {
        string userId = GameBackendServiceUtils.GetServogramUserID();
        if (userId == null)
        {
          onError(new GameBackendServiceException("Failed to set score for user, because Servogram User ID could not be get from the user service."));
        }
        else
        {
          // Boolean options are sent as 1 or 0 integer attributes.
          new LogEventRequest()
            .SetEventKey("getLeaderboard")
            .SetEventAttribute("servogramUserID", userId)
            .SetEventAttribute("leaderboardName", Name)
            .SetEventAttribute("leaderboardIndex", _index)
            .SetEventAttribute("isAroundMeLeaderboard", _isAroundMeLeaderboard ? 1 : 0)
            .SetEventAttribute("isSocial", _isSocial ? 1 : 0)
            .Send((LogEventResponse response) =>
              {
                if (!response.HasErrors) {
                  // The list is cleared only after a successful response, so an error leaves the
                  // previous rankings in place; a response with no ScriptData yields an empty list
                  // but still reports success.
                  Rankings.Clear();
                  if (response.ScriptData != null) {
                      var rankingRows = response.ScriptData.GetGSData("result").GetGSDataList("data");
                      foreach (GSData data in rankingRows) {
                        bool isCurrentUser = false;
                        if (data.ContainsKey("isCurrentUser")) {
                          if (data.GetBoolean("isCurrentUser").HasValue) {
                            isCurrentUser = data.GetBoolean("isCurrentUser").Value;
                          }
                        }
                        // A missing or non-numeric score defaults to 0.
                        int score = 0;
                        if (data.ContainsKey("score")) {
                          try {
                            score = Convert.ToInt32(data.GetInt("score"));
                          }
                          catch (FormatException) {
                            // The score received was not a number
                          }
                        }
                        int rank = -1;
                        if (data.ContainsKey("rank")) {
                          try {
                            rank = Convert.ToInt32(data.GetInt("rank"));
                          }
                          catch (FormatException) {
                            // The rank received was not a number; rank = -1 means no rank
                          }
                        }
                        int statusID = 0;
                        try {
                          statusID = Convert.ToInt32(data.GetString("statusID"));
                        }
                        catch (FormatException) {
                          // The statusID received was not a number
                          // statusID = 0; means no status selected
                        }
                        Ranking ranking = new Ranking(rank, data.GetString("displayName"), score, statusID, isCurrentUser);
                        // Social data is parsed only for social queries; a missing or unreadable
                        // socialUserData entry leaves SocialUser unset, and the row is still
                        // added.
                        if (isSocial) {
                          try{
                            if (data.ContainsKey("socialUserData")) {
                              ranking.SocialUser = SocialUser.GetSocialUserFromFriendData(data.GetGSData("socialUserData"));
                            }
                          }
                          catch (Exception) {
                            // Do nothing
                          }
                        }
                        Rankings.Add(ranking);
                      }
                    }
                  onSuccess();
                } else {
                  // The raw error JSON goes into the message and is also passed separately to the
                  // exception.
                  onError(new GameBackendServiceException("Could not update leaderboard for user. Error details: " + response.Errors.JSON, response.Errors.JSON));
                }
              });
        }
      }
    }

    public void SetScore(int score, int statusID, string displayName, Action onSuccess, Action<GameBackendServiceException> onError)
    {
      // The local CurrentPlayersRanking is changed before any check, so it holds the new values
      // even when the request fails or is never sent.
      if (CurrentPlayersRanking != null) {
        CurrentPlayersRanking.Score = score;
        CurrentPlayersRanking.StatusID = statusID;
        CurrentPlayersRanking.PlayerName = displayName;
      }
      
      if (!GS.Authenticated)
      {
        onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
      }
      else
      {
        string userId = GameBackendServiceUtils.GetServogramUserID();
        if (userId == null)
        {
          onError(new GameBackendServiceException("Failed to set score for user, because Servogram User ID could not be get from the user service."));
        }
        else
        {
          // Unlike Update, this request carries no leaderboard name or index and does not require
          // Name to be set.
          new LogEventRequest()
            .SetEventKey("setScoreFromClient")
            .SetEventAttribute("servogramUserID", userId)
            .SetEventAttribute("score", score)
            .SetEventAttribute("statusID", statusID)
            .SetEventAttribute("displayName", displayName)
            .Send((LogEventResponse response) =>
            {
              if (!response.HasErrors)
              {
                onSuccess();
              }
              else
              {
                onError(new GameBackendServiceException("Could not set score data for user. Error details: " + response.Errors.JSON, response.Errors.JSON));
              }
            });
        }
      }
    }
  }
}
