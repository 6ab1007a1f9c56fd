/*
 * Lifecycle every service implements: Awake, then Start, then Destroy.
 */
namespace BrataRen.Framework.Services
{
    public interface IService
    {
        void Awake();
        void Start();
        void Destroy();
    }
}
