/*
 * ServiceProvider is one shared registry holding at most one object per type, reached through its
 * static Default property; ServiceLocator.Default is a separate settable slot that nothing here
 * fills.
 */
using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public static class ServiceLocator
    {
        public static IServiceLocator Default { get; set; }
    }

    public class ServiceProvider : IServiceLocator
    {
        private Dictionary<Type, object> _services;

        public T GetService<T>() where T : class
        {
            object service;
            if (_services.TryGetValue(typeof(T), out service))
            {
                return (T)service;
            }
            return null;
        }

        public void AddService<T>(T service)
        {
            try
            {
                // The key is the generic argument T, not the runtime type, so GetService must ask
                // with the same T. A second add for a type throws here, and the catch replaces the
                // old entry.
                _services.Add(typeof(T), service);
            }
            catch
            {
                _services.Remove(typeof(T));
                _services.Add(typeof(T), service);
            }
        }

        public void Clear()
        {
            _services.Clear();
        }

        private static ServiceProvider _soleInstance = new ServiceProvider();
        private ServiceProvider() { _services = new Dictionary<Type, object>(); }

        public static ServiceProvider Default
        {
            get
            {
                return _soleInstance;
            }
        }
    }
}
