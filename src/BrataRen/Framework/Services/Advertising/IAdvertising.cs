/*
 * Ad provider contract for banners, interstitials and rewarded videos, with an analytics provider
 * as a dependency. Interstitial and rewarded video calls take an ad unit string, so each unit is
 * prepared, checked as loaded, loading or showable, and shown on its own. Listeners are registered
 * per AdEvent and receive the event together with its AdEventData.
 */
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Advertising interface.
    /// </summary>
    public interface IAdvertising : IProvider, IHasOPDependency<IAnalyticsService>
    {
        bool IsBannerShown();

        void ShowBanner ();

        void HideBanner ();

        void SetBannerPosition(BannerPosition bannerPosition);

        void ShowInterstitial(string adUnitId, bool reloadAfterDismiss = false);

        void PrepareInterstitial(string adUnitId);

        bool IsInterstitialLoaded(string adUnitId);

        bool IsInterstitialLoading(string adUnitId);

        bool CanShowInterstitial(string adUnitId);

        void EnableRewardedVideo ();
        
        void PrepareRewardedVideo(string adUnitId);

        void ShowRewardedVideo (string adUnitId, bool reloadAfterDismiss = false);

        bool IsRewardedVideoLoaded (string unitType);

        bool IsRewardedVideoLoading(string unitType);

        bool CanShowRewardedVideo(string unitType);

        void ResetListeners();

        void AddListener(AdEvent eventType, System.Action<AdEvent, AdEventData> callBack, bool singleFire = false);

        void RemoveListener(AdEvent eventType, System.Action<AdEvent, AdEventData> callBack);

    }
}
