namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// Holds information about an event that happened within an analytics implementation.
    /// </summary>
    public class AnalyticsImplementationEvent
    {
        public AnalyticsImplementationEvent(string type, object data)
        {
            this.type = type;
            this.data = data;
        }

        /// <summary>
        /// The type of event that this object is holding.
        /// </summary>
        public string type { get; internal set; }

        /// <summary>
        /// The data payload of this event.
        /// </summary>
        public object data { get; internal set; }
    }
}
