// Stand-in for the Unity engine's Android bridge object: hands calls to the C# stand-in of the Java object it holds.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private const BindingFlags Public = BindingFlags.Public;

        protected Type javaType;
        private readonly object instance;

        protected AndroidJavaObject(Type javaType, object instance)
        {
            this.javaType = javaType;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(this.javaType, this.instance, methodName, args, BindingFlags.Instance);
        }

        /// <summary>
        /// Unlike Unity, which wraps a Java object returned by Call&lt;AndroidJavaObject&gt;, this
        /// casts the raw result, so only CallStatic gives a wrapper.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(this.javaType, this.instance, methodName, args, BindingFlags.Instance);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(this.javaType, null, methodName, args, BindingFlags.Static);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object result = Invoke(this.javaType, null, methodName, args, BindingFlags.Static);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)(result == null ? null : new AndroidJavaObject(result.GetType(), result));
            }
            return (T)result;
        }

        /// <summary>Java objects cross the bridge as their wrapped instances.</summary>
        private static object Invoke(Type type, object target, string methodName, object[] args, BindingFlags kind)
        {
            // The method is matched by name only, whereas Unity's bridge picks the Java method
            // whose signature fits the arguments.
            MethodInfo method = type.GetMethod(methodName, Public | kind);
            if (method == null)
            {
                throw new MissingMethodException(type.Name, methodName);
            }
            object[] unwrapped = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject wrapped = args[i] as AndroidJavaObject;
                unwrapped[i] = wrapped != null ? wrapped.instance : args[i];
            }
            try
            {
                return method.Invoke(target, unwrapped);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
