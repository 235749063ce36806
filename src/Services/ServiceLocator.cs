using System;
using System.Collections.Generic;

namespace Services
{
    /// <summary>
    /// One service per type. Binding a type again replaces the earlier service, so a reloaded
    /// scene can bind its own.
    /// </summary>
    public class ServiceLocator : IDisposable
    {
        private readonly Dictionary<Type, IService> _services = new Dictionary<Type, IService>();

        public static ServiceLocator Instance { get; } = new ServiceLocator();

        public void Bind<T>(T service) where T : IService
        {
            _services[typeof(T)] = service;
        }

        /// <summary>
        /// Throws when nothing is bound for T.
        /// </summary>
        public T Get<T>() where T : IService
        {
            if (!_services.TryGetValue(typeof(T), out IService service))
                throw new InvalidOperationException($"No {typeof(T).Name} is bound.");
            return (T)service;
        }

        public void Unbind<T>() where T : IService
        {
            if (!_services.Remove(typeof(T)))
                throw new InvalidOperationException($"No {typeof(T).Name} is bound.");
        }

        /// <summary>
        /// Clears every binding.
        /// </summary>
        public void Dispose()
        {
            _services.Clear();
        }
    }
}
