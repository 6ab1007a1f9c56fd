namespace RSG
{
    /// <summary>
    /// An IPendingPromise that can be resolved or Rejected.
    /// </summary>
    public interface IPendingPromise<PromisedT> : IRejectable
    {
        /// <summary>
        /// Resolves the associated promise with a value.
        /// </summary>
        /// <param name="value">The value to cause promise resolution.</param>
        void Resolve(PromisedT value);
    }
}
