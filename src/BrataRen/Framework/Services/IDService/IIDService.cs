using System;

namespace BrataRen.Framework.Services.IDService
{
    public static class IDServiceConsts
    {
        public const string SDK_VERSION = "0.1.0";
        public const string SLUG = "ID";
        internal const string PERSISTENCY__ID_MAP = "sttg/id/idmap";

        public static class Context
        {
            public const string NAME = "ctx/idservice";
            public const string GG_DEVICE_ID = "ggdeviceid";
        }

        public static class ID_TYPES
        {
            public const string GG_DEVICE_ID = "ggdevice_id";
            public const string APPLE_GAME_CENTER_ID = "apple_gamecenter_id";
            public const string GOOGLE_PLAY_ID = "google_play_id";
            public const string FACEBOOK_ID = "facebook_id";
            public const string AMAZON_ID = "amazon_id";
        }
    }

    public interface IIDProvider
    {
        string GetIDKey();
        string GetID();
    }

    public interface IIDService : IService
    {
        /// <summary>
        /// BrataRen native device system generated ID
        /// Acts as Servogram user ID
        /// </summary>
        string GetServogramUserID();

        /// <summary>
        /// BrataRen native device system generated ID
        /// Acts as Servogram user ID
        /// </summary>
        string GetGGDeviceID();

        bool AssignGameCenterID( String i_gamecenterID );
        String GetGameCenterID();
        
        bool AssignGooglePlayID( String i_googleplayID );
        String GetGooglePlayID();

        bool AssignFacebookID( String i_facebookID );
        String GetFacebookID();

        bool AssignAmazonID( String i_amazonID );
        String GetAmazonID();

        /// <summary>
        /// Platfrom native generated device ID.
        /// This ID changes on app uninstall.
        /// </summary>
        string GetNativeDeviceID();
        /// <summary>
        /// Apple native generated device ID.
        /// Applicable only in iOS devices.
        /// This ID changes on app uninstall.
        /// </summary>
        string GetIDFA();

        /// <summary>
        /// Register any external ID provider with ID service.
        /// There is no uniqueness chcek.
        /// </summary>
        /// <param name="i_idProvider">ID Provider.</param>
        void RegisterIDProvider( IIDProvider i_idProvider );

        /// <summary>
        /// Get ID from registered ID Provider on service.
        /// </summary>
        /// <returns>The registered ID.</returns>
        /// <param name="i_idKey">ID Key.</param>
        string GetID( string i_idKey );

    }
}
