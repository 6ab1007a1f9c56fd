/*
 * Services are looked up by the type they were registered under. A separate ordered list and a
 * per-object status drive the lifecycle. Each step checks and advances that status, so calling
 * StartServices or DestroyServices again only touches services not yet through that step. A single
 * shared instance is built on first use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BrataRen.Framework.Services
{
    /// <summary>
    /// Holds the game's services by the type they are asked for and drives the lifecycle of those
    /// that have one (IService or IProvider): dependencies injected, then Awake, then Start, in
    /// registration order; Destroy in reverse order.
    /// </summary>
    public class ServiceLocator
    {
        private static ServiceLocator instance;

        public static ServiceLocator Instance
        {
            // The instance is created lazily on first access, with no locking.
            get { return instance ?? (instance = new ServiceLocator()); }
        }

        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private readonly List<object> ordered = new List<object>();
        private readonly Dictionary<object, EnumServiceStatus> status = new Dictionary<object, EnumServiceStatus>();

        /// <summary>
        /// Drops every service without destroying it, for a fresh start.
        /// </summary>
        public static void Reset()
        {
            // The next Instance access builds an empty locator. The old services never get Destroy
            // unless DestroyServices ran first.
            instance = null;
        }

        public void RegisterService<T>(T i_service) where T : class
        {
            // Registering a type again replaces the lookup entry. Status is keyed by object,
            // though, so one object registered under two types is listed once and gets its
            // lifecycle once. A replaced object stays in the order and is still started and
            // destroyed.
            services[typeof(T)] = i_service;
            if (!status.ContainsKey(i_service))
            {
                ordered.Add(i_service);
                status[i_service] = EnumServiceStatus.NOT_STARTED;
            }
        }

        public T GetService<T>() where T : class
        {
            object service;
            // Lookup is by the exact type argument, so a service registered as its concrete class
            // is not found through an interface.
            return services.TryGetValue(typeof(T), out service) ? (T)service : null;
        }

        public bool HasService<T>() where T : class
        {
            return services.ContainsKey(typeof(T));
        }

        /// <summary>
        /// Awakes every registered service not yet awake, then starts those not yet started.
        /// </summary>
        public void StartServices()
        {
            // The pass iterates over a copy so Awake can register new services. Those newcomers
            // are missed by both passes of this call and wait for the next StartServices.
            foreach (var service in ordered.ToArray())
            {
                if (status[service] != EnumServiceStatus.NOT_STARTED)
                    continue;
                // Injection runs just before each Awake and sees only services registered by then.
                InjectDependencies(service);
                status[service] = EnumServiceStatus.AWAKING;
                // IService is tested first, so an object that implements both interfaces gets only
                // the IService calls. An object implementing neither still advances through the
                // statuses.
                if (service is IService) ((IService)service).Awake();
                else if (service is IProvider) ((IProvider)service).Awake();
                status[service] = EnumServiceStatus.AWAKE;
            }
            // This second pass means every service is awake before any service starts.
            foreach (var service in ordered.ToArray())
            {
                if (status[service] != EnumServiceStatus.AWAKE)
                    continue;
                status[service] = EnumServiceStatus.STARTING;
                if (service is IService) ((IService)service).Start();
                else if (service is IProvider) ((IProvider)service).Start();
                status[service] = EnumServiceStatus.STARTED;
            }
        }

        public void DestroyServices()
        {
            // Services are destroyed in reverse registration order. A service that was never
            // started is destroyed as well.
            for (var i = ordered.Count - 1; i >= 0; i--)
            {
                var service = ordered[i];
                if (status[service] == EnumServiceStatus.DESTROYED)
                    continue;
                status[service] = EnumServiceStatus.DESTROYING;
                if (service is IService) ((IService)service).Destroy();
                else if (service is IProvider) ((IProvider)service).Destroy();
                status[service] = EnumServiceStatus.DESTROYED;
            }
        }

        public EnumServiceStatus GetStatus(object i_service)
        {
            EnumServiceStatus serviceStatus;
            // An unknown object reports NOT_STARTED.
            return status.TryGetValue(i_service, out serviceStatus) ? serviceStatus : EnumServiceStatus.NOT_STARTED;
        }

        private void InjectDependencies(object i_service)
        {
            // The walk goes up the base types with DeclaredOnly, so private fields of base classes
            // are found, each exactly once.
            for (var type = i_service.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var dependency = field.GetCustomAttribute<ServiceDependencyAttribute>();
                    object service;
                    // The attribute's type must match the type the dependency was registered
                    // under. An unregistered type leaves the field as it was.
                    if (dependency != null && services.TryGetValue(dependency.ServiceType, out service))
                    {
                        field.SetValue(i_service, service);
                    }
                }
            }
        }
    }
}
