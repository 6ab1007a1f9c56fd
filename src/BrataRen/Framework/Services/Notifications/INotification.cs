/*
 * Notification provider with an isEnabled toggle and a registration call.
 */
namespace BrataRen.Framework.Services.Notifications
{
    public interface INotification: IProvider
    {
        bool isEnabled { get; set; }

        void RegisterNotificationService();
    }
}
