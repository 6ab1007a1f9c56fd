namespace BrataRen.Framework.Core.EventSystem
{
    /// <summary>
    /// Something whose value changes can be heard through its broadcaster.
    /// </summary>
    public interface IListenable<T>
    {
        BrataRen.Framework.Services.Database.EventBroadcaster<T> Broadcaster { get; }
    }
}
