using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// Analytics interface.
    /// </summary>
    public interface IAnalyticsService : IProvider
    {
        // Server Revenue Events
        object CreateServerRevenueEvent(string i_implementation, int i_amount, Dictionary<string,string> i_parameters = null);

        // Client Revenue Events
        void TrackRevenue(int amount, Dictionary<string,string> parameters = null );

        // Analytics Events
        void TrackEvent(string eventName, Dictionary<string, string> eventData = null);


    }

}
