/*
 * Maps a type to one service object, so adding a second service under the same type replaces the
 * first. Lookups of an absent type yield null.
 */
using System;
using System.Collections.Generic;

namespace App.Midi
{
    public class ServiceContainer : IServiceProvider
    {
        private Dictionary<Type, object> services;

        public ServiceContainer()
        {
            this.services = new Dictionary<Type, object>();
        }

        public void AddService<T>(T service)
        {
            // Keyed by the type argument T, not by the object's runtime type.
            this.services[typeof(T)] = service;
        }

        public object GetService(Type serviceType)
        {
            object obj;
            this.services.TryGetValue(serviceType, out obj);
            return obj;
        }

        public T GetService<T>()
        {
            object obj;
            this.services.TryGetValue(typeof(T), out obj);
            // For an absent value-type T, the cast unboxes null and throws.
            return (T)obj;
        }

        public void RemoveService(Type serviceType)
        {
            this.services.Remove(serviceType);
        }
    }
}
