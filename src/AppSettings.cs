/*
 * Reads the running Android app's package metadata (version name, version code and package name)
 * through Unity's Java bridge. Each property getter calls GetPackageInfo afresh, which walks from
 * the Unity player activity to the application context's PackageManager.
 */
using UnityEngine;

// Gives access to some simple application properties on Android
public static class AppSettings {
    public static string version
    {
        get {
            return GetPackageInfo().Get<string>("versionName");
        }
    }

    public static int buildNumber
    {
        get {
            return GetPackageInfo().Get<int>("versionCode");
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
            return GetPackageInfo().Get<string>("packageName");
        }
    }

    /// <summary>
    /// Each call rebuilds the JNI chain and returns an android.content.pm.PackageInfo. Passing 0 as
    /// flags requests no optional sections, and the fields read above do not need any.
    /// </summary>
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
