using BrataRen.Framework;
using BrataRen.Framework.Logger;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using System.Collections.Generic;

namespace BrataRen.MergeKingdom
{
    /// <summary>
    /// Tells the attribution adapter on which day after the first start the player comes back
    /// ("retention", once a day from day 1), at the start and on every resume. The first start,
    /// the last pause and the last day told are kept in the persistency service.
    /// </summary>
    public class RetentionTracker
    {
        private const string FIRST_START_KEY = "retention_first_start";
        private const string LAST_PAUSE_KEY = "retention_last_pause";
        private const string LAST_DAY_KEY = "retention_last_day";
        private const long SECONDS_PER_DAY = 86400;

        private readonly LogWriter logger = GGLogger.GetLogWriter(typeof(RetentionTracker));
        private readonly IPersistencyService persistency;
        private readonly IAnalyticsAdapter adapter;

        public RetentionTracker(IPersistencyService i_persistency, IAnalyticsAdapter i_adapter)
        {
            persistency = i_persistency;
            adapter = i_adapter;
            if (!persistency.HasKey(FIRST_START_KEY))
            {
                persistency.SetLong(FIRST_START_KEY, TimeUtils.GetTime(), true);
            }
            TrackReturnDay();
        }

        public void OnPause()
        {
            persistency.SetLong(LAST_PAUSE_KEY, TimeUtils.GetTime(), true);
            logger.Info("Paused.");
        }

        public void OnResume()
        {
            long now = TimeUtils.GetTime();
            logger.Info("Resumed after " + (now - persistency.GetLong(LAST_PAUSE_KEY, now)) + " s.");
            TrackReturnDay();
        }

        private void TrackReturnDay()
        {
            long day = (TimeUtils.GetTime() - persistency.GetLong(FIRST_START_KEY, 0)) / SECONDS_PER_DAY;
            if (day < 1 || day <= persistency.GetLong(LAST_DAY_KEY, 0))
            {
                return;
            }
            persistency.SetLong(LAST_DAY_KEY, day, true);
            if (adapter != null)
            {
                adapter.TrackEvent("retention", new Dictionary<string, string>() { { "day", day.ToString() } });
            }
        }
    }
}
