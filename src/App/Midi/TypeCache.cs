using System;
using System.Collections.Generic;

namespace App.Midi
{
    /// <summary>
    /// Keeps one instance per type, created on first request.
    /// </summary>
    internal static class TypeCache
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static T GetOrCreate<T>() where T : new()
        {
            lock (instances)
            {
                object instance;
                if (!instances.TryGetValue(typeof(T), out instance))
                {
                    instance = new T();
                    instances.Add(typeof(T), instance);
                }
                return (T) instance;
            }
        }
    }
}
