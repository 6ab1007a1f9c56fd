namespace BrataRen.Framework.Factory
{
    /// <summary>
    /// IFactory interface.
    /// </summary>
    public interface IFactory
    {
        /// <summary>
        /// Init the factory.
        /// </summary>
        /// <param name="i_singletonFactory">If set to <c>true</c> force singleton.</param>
        /// <returns><c>true</c>, if factory was inited, <c>false</c> otherwise.</returns>
        bool Init(bool i_singletonFactory = false);

        /// <summary>
        /// Destroy this instance.
        /// </summary>
        /// <returns><c>true</c>, if factory was destroyed, <c>false</c> otherwise.</returns>
        bool Destroy();

        /// <summary>
        /// Determines whether this instance is initialized.
        /// </summary>
        /// <returns><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</returns>
        bool IsInitialized();
    }
}
