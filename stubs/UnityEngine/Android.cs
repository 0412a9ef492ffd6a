// Stand-in for the game engine's bridge to the phone's Java side: plain answers to the calls the
// game makes (the activity's Init and GetRegId, the view's visible frame).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // The phone's push id as the stand-in reports it, and the height that a keyboard takes.
        public static string regId = "stand-in-push-id";
        public static int keyboardHeight = 0;

        string m_className;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = null;
            switch (methodName)
            {
                case "GetRegId":
                    result = regId;
                    break;
                case "getView":
                    result = new AndroidJavaObject("android.view.View");
                    break;
                case "height":
                    result = Screen.height - keyboardHeight;
                    break;
            }
            return (T)result;
        }

        public T Get<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(m_className + "." + fieldName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
