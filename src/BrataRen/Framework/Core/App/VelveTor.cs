/*
 * Holds the application's identity as static properties, all set together by Init. Init checks the
 * config first: a null config or one whose Validate fails throws the framework exception naming
 * VelveTorID, and nothing is assigned. It then reads the Resources text asset velvetor_settings as
 * JSON into the private Settings shape, or uses plain Settings defaults when the asset is missing.
 * A malformed asset throws before any property is assigned, so earlier values stay as they were.
 * Until Init succeeds, each property holds its type's default.
 */
using System;
using BrataRen.Framework.Core;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.Framework.Core.App
{
    /// <summary>
    /// The application's identity as the framework reports it: the id from its configuration,
    /// and version, build, platform and environment from the shipped Resources file
    /// "velvetor_settings".
    /// </summary>
    public static class VelveTor
    {
        /// <summary>
        /// JSON keys that the asset leaves out keep these initial values, for example AppVersion
        /// stays "0.0.0".
        /// </summary>
        private class Settings
        {
            public string AppVersion = "0.0.0";
            public int AppBuildNumber;
            public GGPlatform Platform = GGPlatform.UNKNOWN;
            public GGEnvironment Environment = GGEnvironment.UNKNWON;
        }

        public static VelveTorConfig Config { get; private set; }
        public static string AppID { get; private set; }
        public static string AppVersion { get; private set; }
        public static int AppBuildNumber { get; private set; }
        public static GGPlatform Platform { get; private set; }
        public static GGEnvironment Environment { get; private set; }

        public static string PlatformStr
        {
            get { return Platform.ToString().ToLower(); }
        }

        public static void Init(VelveTorConfig i_config)
        {
            if (i_config == null || !i_config.Validate())
                throw GGExceptionHelper.CreateException(GGRESTConsts.CommonResponseCodes.INVALID_DATA, typeof(VelveTor), new[] { "VelveTorID" });

            var asset = Resources.Load<TextAsset>("velvetor_settings");
            var settings = asset != null ? JsonConvert.DeserializeObject<Settings>(asset.text) : new Settings();
            Config = i_config;
            AppID = i_config.VelveTorID;
            AppVersion = settings.AppVersion;
            AppBuildNumber = settings.AppBuildNumber;
            Platform = settings.Platform;
            Environment = settings.Environment;
        }
    }
}
