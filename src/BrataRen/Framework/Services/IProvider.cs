/*
 * Lifecycle of a first-generation provider: Awake, then Start, then Destroy.
 */
namespace BrataRen.Framework.Services
{
    public interface IProvider
    {
        void Awake();
        void Start();
        void Destroy();
    }
}
