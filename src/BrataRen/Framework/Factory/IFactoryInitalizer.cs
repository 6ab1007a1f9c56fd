using System.Collections.Generic;

namespace BrataRen.Framework.Factory
{
    /// <summary>
    /// Interface for factory initalizers.
    /// </summary>
    /// <typeparam name="V">The 1st type parameter.</typeparam>
    public interface IFactoryInitalizer<V>
    {
        /// <summary>
        /// Init.
        /// </summary>
        void Init();

        /// <summary>
        /// Gets all data.
        /// </summary>
        /// <returns>All data.</returns>
        List<V> GetAllData();
    }
}
