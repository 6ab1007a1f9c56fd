/*
 * Event argument carrying the result of a leaderboard rank query. By default the total score count
 * is 1 and the query counts as successful.
 */
using System;

namespace BrataRen.Framework.Services.GameService
{
    public class RankContainer : EventArgs
    {
        public RankContainer(int rank, int scores = 1, bool valid = true)
        {
            Rank = rank;
            TotalScores = scores;
            QuerySuccessful = valid;
        }

        public int Rank { get; internal set; }
        public bool QuerySuccessful { get; internal set; }
        public int TotalScores { get; internal set; }
    }
}
