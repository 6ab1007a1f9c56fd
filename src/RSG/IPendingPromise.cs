namespace RSG
{
    /// <summary>
    /// An IPendingPromise that can be resolved or Rejected.
    /// </summary>
    public interface IPendingPromise : IRejectable {
        /// <summary>
        /// Resolves the associated promise.
        /// </summary>
        void Resolve();
    }
}
