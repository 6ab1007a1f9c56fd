using System.Collections.Generic;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Data related to ad unit itself.
    /// </summary>
    public class AdUnitInfo
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceType">The device type.</param>
        /// <param name="infoId">The info identifier defined by user.</param>
        /// <param name="adUnitId">The ad unit identifier.</param>
        /// <param name="adType">The ad type.</param>
        public AdUnitInfo(AdDeviceType deviceType, string infoId, string adUnitId, AdType adType)
        {
            this.deviceType = deviceType;
            this.infoId = infoId;
            this.adUnitId = adUnitId;
            this.adType = adType;
        }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        /// <value>The device type.</value>
        public AdDeviceType deviceType { get; internal set; }
        
        /// <summary>
        /// Gets the defined infoId.
        /// </summary>
        /// <value>The info infoId.</value>
        public string infoId { get; internal set; }

        /// <summary>
        /// Gets the ad unit identifier.
        /// </summary>
        /// <value>The ad unit identifier.</value>
        public string adUnitId { get; internal set; }

        /// <summary>
        /// Gets the ad type.
        /// </summary>
        /// <value>The ad type.</value>
        public AdType adType { get; internal set; }
    }

    public class AdEventData
    {
        public AdEventData() {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adUnitInfo">The ad unit information</param>
        public AdEventData(AdUnitInfo adUnitInfo, string networkName = null, System.Collections.Generic.Dictionary<string, object> networkData = null)
        {
            this.adUnitInfo = adUnitInfo;
            this.networkName = networkName;
            this.networkData = networkData;
        }

        /// <summary>
        /// Gets the ad unit information
        /// </summary>
        /// <value>The ad unit information</value>
        public AdUnitInfo adUnitInfo { get; internal set; }
        
        /// <summary>
        /// Gets the network name
        /// </summary>
        /// <value>Network name</value>
        public string networkName { get; internal set; }

        /// <summary>
        /// Gets the network data or null.
        /// </summary>
        /// <value>The network data.</value>
        public System.Collections.Generic.Dictionary<string, object> networkData { get; internal set; }
    }

    public class AdErrorEventData : AdEventData
    {
        public AdErrorEventData() {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adUnitInfo">The ad unit information</param>
        public AdErrorEventData(AdUnitInfo adUnitInfo, string networkName = null, System.Collections.Generic.Dictionary<string, object> networkData = null, string errorString = null) : base (adUnitInfo, networkName, networkData)
        {
            this.errorString = errorString;
        }
        
        /// <summary>
        /// Gets the error string
        /// </summary>
        /// <value>Error string</value>
        public string errorString { get; internal set; }
    }

    public class AdBannerShownEventData : AdEventData
    {
        public AdBannerShownEventData() {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adUnitInfo">The ad unit information</param>
        public AdBannerShownEventData(AdUnitInfo adUnitInfo, string networkName = null, System.Collections.Generic.Dictionary<string, object> networkData = null, float? width = null, float? height = null) : base (adUnitInfo, networkName, networkData)
        {
            if (width != null) {
                this.width = (float)width;
            }

            if (height != null) {
                this.height = (float)height;
            }
        }
        
        /// <summary>
        /// Gets the width of the shown banner
        /// </summary>
        /// <value>Shown banner's width</value>
        public float width { get; internal set; }

        /// <summary>
        /// Gets the height of the shown banner
        /// </summary>
        /// <value>Shown banner's height</value>
        public float height { get; internal set; }
    }

    public class RewardReceivedEventData : AdEventData {

        public RewardReceivedEventData() {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adUnitInfo">The ad unit information</param>
        public RewardReceivedEventData(AdUnitInfo adUnitInfo, string networkName = null, System.Collections.Generic.Dictionary<string, object> networkData = null, string currencyType = null, float? amount = null) : base (adUnitInfo, networkName, networkData) {
            this.currencyType = currencyType;

            if (amount != null) {
                this.amount = (float)amount;
            }
        }

        /// <summary>
        /// Gets the currency type of the reward
        /// </summary>
        /// <value>currency type of the reward</value>
        public string currencyType { get; internal set; }

        /// <summary>
        /// Gets the amount of reward
        /// </summary>
        /// <value>amount of the reward</value>
        public float amount { get; internal set; }
    }
}
