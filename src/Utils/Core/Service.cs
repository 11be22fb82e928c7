using System;
using System.Collections.Generic;

namespace StaRTS.Utils.Core
{
    /// <summary>
    /// Holds one instance of each service, keyed by the type it was registered under. Get gives
    /// null for a type that has not been set.
    /// </summary>
    public static class Service
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static void Set<T>(T instance)
        {
            services[typeof(T)] = instance;
        }

        public static T Get<T>()
        {
            object instance;
            return services.TryGetValue(typeof(T), out instance) ? (T)instance : default(T);
        }

        public static void ResetAll()
        {
            services.Clear();
        }
    }
}
