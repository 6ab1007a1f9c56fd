using UnityEngine;

// Gives access to some simple application properties on Android
public static class AppSettings {
    public static string version
    {
        get {
            string version = null;

            var pluginClass = GetPackageInfo();
            version = pluginClass.Get<string>("versionName");

            return version;
        }
    }

    public static int buildNumber
    {
        get {
            int buildNumber = 0;

            var pluginClass = GetPackageInfo();
            buildNumber = pluginClass.Get<int>("versionCode");

            return buildNumber;
        }
    }

    public static int applicationIconBadgeNumber
    {
        get { return 0; }
        set { }
    }

    public static string bundleIdentifier
    {
        get
        {
            string bundleIdentifier = string.Empty;

            bundleIdentifier = GetPackageInfo().Get<string>("packageName");

            return bundleIdentifier;
        }
    }

    private static AndroidJavaObject GetPackageInfo()
    {
        AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
  
        AndroidJavaObject currentActivity = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
        
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
  
        AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
  
        string packageName = context.Call<string>("getPackageName");
  
        return packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
    }
}
