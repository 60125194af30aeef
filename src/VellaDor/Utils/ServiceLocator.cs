/*
 * One shared instance per type, set by whoever creates it and read from anywhere.
 */
using System;
using System.Collections.Generic;

namespace VellaDor.Utils
{
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static T Get<T>()
        {
            object service;
            return services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }

        public static void Set<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public static void Unset<T>()
        {
            services.Remove(typeof(T));
        }
    }
}
