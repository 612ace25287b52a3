// Stand-in for the Unity engine: the Android Java bridge, which throws off Android as Unity's does.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected AndroidJavaObject()
        {
            throw new Exception("AndroidJavaObject is only available on Android");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new Exception("AndroidJavaObject is only available on Android");
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new Exception("AndroidJavaObject is only available on Android");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
