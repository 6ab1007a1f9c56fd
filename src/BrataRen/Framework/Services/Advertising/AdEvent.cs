/*
 * Kinds of advertising events a listener can subscribe to, one for each event data kind.
 */
namespace BrataRen.Framework.Services.Advertising
{
    public enum AdEvent
    {
        Error,
        BannerShown,
        RewardReceived
    }
}
