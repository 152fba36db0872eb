// Stand-in for AndroidJavaObject and AndroidJavaClass. They are reached only on an Android device (every
// caller checks Application.platform first), which this never is: making one throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected static Exception NotHere()
        {
            return new NotSupportedException("Android Java classes exist only on an Android device.");
        }

        public void CallStatic(string methodName, params object[] args) { throw NotHere(); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NotHere(); }
        public T GetStatic<T>(string fieldName) { throw NotHere(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw NotHere();
        }
    }
}
