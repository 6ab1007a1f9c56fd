/*
 * Supplies the key under which an instance is kept as a singleton.
 */
namespace BrataRen.Framework.Factory
{
    public interface ISingletonInstance
    {
        /// <summary>
        /// Gets the singleton key.
        /// </summary>
        /// <returns>The singleton key.</returns>
        string GetSingletonKey();
    }
}
