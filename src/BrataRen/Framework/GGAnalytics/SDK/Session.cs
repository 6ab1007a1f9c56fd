/*
 * Chooses a session index from values kept in the shared DictionaryFile. A session created less
 * than 300 after the stored end time, with a stored start, continues the previous index and start.
 * Otherwise the index goes up by one and the start is reset to now. The index is flushed on every
 * construction, and the end time is flushed by EndSession, which GAnalytics calls on pause and
 * quit.
 */
using Lib = BrataRen.Framework.Services.Analytics.Lib;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public class Session
    {
        private const long IS_NEW_SESSION_AFTER_SECS = 300; //5 minutes in SECS
        private const string SESSION_INDEX_KEY = "lastSessionIndex";
        private const string SESSION_START_KEY = "lastSessionStartTime";
        private const string LAST_SESSION_ENDTIME = "lastSessionEndTime";
        private readonly Lib.File.DictionaryFile _persistence;
        private readonly long _sessionIndex;
        private readonly long _sessionStart;

        public Session(Lib.File.DictionaryFile analyticsStore)
        {
            _persistence = analyticsStore;

            _sessionStart	= _persistence.GetLong(SESSION_START_KEY, 0);
			// Example: with stored index 4, a stored start and a last end 120 seconds ago, the
			// index stays 4; 400 seconds ago gives index 5 and a new start.
			if(IsAdjacentSession() && _sessionStart > 0) {
				_sessionIndex = _persistence.GetLong(SESSION_INDEX_KEY,0);
			}
			else {
				_sessionIndex = _persistence.GetLong(SESSION_INDEX_KEY, 0) + 1;
				_sessionStart = TimeUtils.GetTime();
				// Not flushed here; the flushed SetLong below writes the whole dictionary, start
				// included.
				_persistence.SetLong(SESSION_START_KEY, _sessionStart);
			}
			_persistence.SetLong(SESSION_INDEX_KEY, _sessionIndex, true);
        }

        public void EndSession()
        {
            _persistence.SetLong(LAST_SESSION_ENDTIME, TimeUtils.GetTime(), true);
        }

        public long GetIndex()
        {
            return _sessionIndex;
        }

        public long GetSessionTime()
        {
            return TimeUtils.GetTime() - _sessionStart;
        }
		
		private bool IsAdjacentSession() {
			// A missing end time defaults to 0.
			long lastEndTime		= _persistence.GetLong(LAST_SESSION_ENDTIME, 0);
			return TimeUtils.GetTime() - lastEndTime < IS_NEW_SESSION_AFTER_SECS;
		}
    }
}
