// Stand-in for the Unity engine's Android bridge class handle: names a Java class and finds its C# stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        private static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>
        {
            { "com.cytera.starts.PluginActivity", typeof(PluginActivity) },
            { "com.cytera.crittercism.CrittercismPlugin", typeof(CrashReportPlugin) }
        };

        public AndroidJavaClass(string className) : base(Find(className), null)
        {
        }

        private static Type Find(string className)
        {
            Type type;
            if (!javaClasses.TryGetValue(className, out type))
            {
                throw new TypeLoadException("No Java class " + className);
            }
            return type;
        }
    }
}
