// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject). There is no
// Android runtime on this machine: every field read and call answers the type's default (null for
// objects and strings), as a device without the named plugin class gives nothing back, so callers
// take their own fallback paths.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T Get<T>(string fieldName)
        {
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
