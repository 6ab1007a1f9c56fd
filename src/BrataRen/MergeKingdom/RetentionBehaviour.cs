/*
 * Owns one retention tracker for the app session, built in Start from the persistence service and
 * an analytics adapter, and kept across scene loads. Pausing or quitting calls OnPause on it and
 * resuming calls OnResume.
 */
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using UnityEngine;

namespace BrataRen.MergeKingdom
{
    public class RetentionBehaviour : MonoBehaviour
    {
        RetentionTracker _retentionTracker;
        IAnalyticsService _analytics;

        void Start()
        {
            _retentionTracker = new RetentionTracker(ServiceLocator.Instance.GetService<IPersistencyService>(), GetAdjust());
            DontDestroyOnLoad(gameObject);
        }

        void OnApplicationPause(bool isPaused)
        {
            // Skips forwarding until Start has built the tracker.
            if (_retentionTracker != null)
            {
                if (isPaused)
                    _retentionTracker.OnPause();
                else
                    _retentionTracker.OnResume();
            }
        }

        void OnApplicationQuit()
        {
            _retentionTracker.OnPause();
        }

        #region Get Service
        /// <summary>
        /// Returns the analytics implementation registered under a fixed id, or null when the
        /// service lookup yields null.
        /// </summary>
        private IAnalyticsAdapter GetAdjust()
        {
            AnalyticsService service = (AnalyticsService)ServiceLocator.Instance.GetService<IAnalyticsService>();
            if (service != null)
            {
                return service.GetImplementationById("Adjust");
            }

            return null;
        }
        #endregion
    }
}
