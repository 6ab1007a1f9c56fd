namespace RSG
{
    /// <summary>
    /// An object containing information on the current update.
    /// </summary>
    public struct TimeData {
        /// <summary>
        /// The elapsed time since the last update call.
        /// </summary>
        public float elapsedTime;

        /// <summary>
        /// The time to be processed in the delta update.
        /// </summary>
        public float deltaTime;
    }
}
