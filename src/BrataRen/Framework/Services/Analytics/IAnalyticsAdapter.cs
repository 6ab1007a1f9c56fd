/*
 * Lets the analytics service drive one analytics backend. The service is attached with SetService
 * and read back with GetService. The adapter then follows the Awake, Start and Destroy lifecycle,
 * reports readiness through IsReady and names itself with GetImplementationId. Events and revenue
 * carry string dictionaries, which default to null when no parameters are given. Context
 * configuration is registered as a key paired with a string-returning function, so the value is
 * produced each time the function is called rather than fixed at registration.
 */
namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// TrackRevenue and CreateServerRevenueEvent both take an integer amount;
    /// CreateServerRevenueEvent hands the event back as an object instead of tracking it.
    /// </summary>
    public interface IAnalyticsAdapter
    {
        /// <summary>
        /// Sets the analytics service.
        /// </summary>
        /// <param name="i_service">I service.</param>
        void SetService(IAnalyticsService i_service);

        /// <summary>
        /// Gets the analytics service.
        /// </summary>
        /// <returns>The service.</returns>
        IAnalyticsService GetService();

        /// <summary>
        /// Creates the server revenue event.
        /// </summary>
        object CreateServerRevenueEvent(int i_amount, System.Collections.Generic.Dictionary<string, string> i_parameters = null);

        /// <summary>
        /// Track revenue.
        /// </summary>
        /// <param name="i_amount">I amount.</param>
        /// <param name="i_parameters">I parameters.</param>
        void TrackRevenue(int i_amount, System.Collections.Generic.Dictionary<string, string> i_parameters = null);

        /// <summary>
        /// Track an event.
        /// </summary>
        /// <param name="i_eventName">I event name.</param>
        /// <param name="i_eventData">I event data.</param>
        void TrackEvent(string i_eventName, System.Collections.Generic.Dictionary<string, string> i_eventData = null);

        /// <summary>
        /// Adds the config from context.
        /// </summary>
        /// <param name="i_key">I key.</param>
        /// <param name="i_data">I data.</param>
        void AddConfigFromContext(string i_key, System.Func<string> i_data);

        /// <summary>
        /// Removes the config from context.
        /// </summary>
        /// <param name="i_key">I key.</param>
        void RemoveConfigFromContext(string i_key);

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start();

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake();

        /// <summary>
        /// Destroy this instance.
        /// </summary>
        void Destroy();

        /// <summary>
        /// Gets the ready status.
        /// </summary>
        /// <returns></returns>
        bool IsReady();

        /// <summary>
        /// Gets the implementation identifier.
        /// </summary>
        /// <returns></returns>
        string GetImplementationId();

        /// <summary>
        /// Destroys the analytics data.
        /// </summary>
        void DestroyAnalyticsData();
    }
}
