// Plain stand-in for the host application's service locator: the program or a test registers the
// services that the presentation code asks for.
namespace Agilent.SA.InstInterfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Hands out the host's services by type.
    /// </summary>
    public static class InstrumentServiceProvider
    {
        private static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();

        /// <summary>The service registered for T, or null.</summary>
        public static T GetService<T>() where T : class
        {
            object service;
            return s_services.TryGetValue(typeof(T), out service) ? (T)service : null;
        }

        /// <summary>Registers the service for T, replacing one registered before.</summary>
        public static void Register<T>(T service) where T : class
        {
            s_services[typeof(T)] = service;
        }
    }
}
