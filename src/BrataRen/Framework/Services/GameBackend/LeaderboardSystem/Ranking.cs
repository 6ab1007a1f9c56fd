/*
 * Holds one leaderboard row (rank, name, score, status, optional social user) and whether it is
 * the current player's; rows order themselves by score, highest first.
 */
using System;
using BrataRen.Framework.Services.GameBackend.Social;
namespace BrataRen.Framework.Services.GameBackend.LeaderboardSystem
{
  public class Ranking: IComparable<Ranking>
  {
    private bool _itIsMe;

    public Ranking(int rank, string playerName, int score, int statusID, bool itIsMe = false)
    {
      Rank = rank;
      PlayerName = playerName;
      Score = score;
      StatusID = statusID;
      _itIsMe = itIsMe;
    }

    public int         Rank { get; set; }
    public string      PlayerName { get; set; }
    public int         Score { get; set; }
    public int         StatusID { get; set; }
    public ISocialUser SocialUser { get; set; }

    /// <summary>
    /// Gets a value indicating whether this ranking row belongs to the current user.
    /// </summary>
    /// <value><c>true</c> if it is the current user ranking; otherwise, <c>false</c>.</value>
    public bool ItIsMe { get { return _itIsMe; } }

    /// <summary>
    /// Compares the other score against this one, reversing the usual order: with scores 100 and
    /// 60, the 100 row sorts first.
    /// </summary>
    public int CompareTo(Ranking otherRanking)
    {
      return otherRanking.Score.CompareTo(Score);
    }
  }
}
