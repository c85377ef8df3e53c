// Stand-in for UnityEngine's Android bridge (AndroidJavaObject, AndroidJavaClass): calls the activity stand-in by Java method name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly object instance;

        internal AndroidJavaObject(object instance)
        {
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            args = args ?? new object[0];
            // Unity calls the Java method over JNI. This stub instead invokes the first public C#
            // method with the same name and argument count, whatever the argument types.
            foreach (var method in instance.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                {
                    method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no non-static method \"" + methodName + "\" with "
                + args.Length + " arguments in " + instance.GetType().FullName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className) : base(null)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
                && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(Android.UnityPlayerActivity.Current);
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field \"" + fieldName + "\" of type "
                + typeof(T).Name + " in " + className);
        }
    }

    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message) : base(message)
        {
        }
    }
}
