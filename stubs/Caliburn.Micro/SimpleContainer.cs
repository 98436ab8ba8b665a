// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Caliburn.Micro
{
    /// <summary>
    /// Dependency container. Registrations are kept in order: a single lookup returns the first
    /// registration of a service, GetAllInstances returns them all in registration order, and a
    /// missing registration yields null. Objects are built through their greediest public
    /// constructor, each parameter resolved from the container.
    /// </summary>
    public class SimpleContainer
    {
        private sealed class Registration
        {
            public Type Service;
            public string Key;
            public Func<SimpleContainer, object> Handler;
        }

        private readonly List<Registration> registrations;

        public SimpleContainer()
        {
            registrations = new List<Registration>();
        }

        private SimpleContainer(IEnumerable<Registration> parentRegistrations)
        {
            registrations = new List<Registration>(parentRegistrations);
        }

        public void RegisterInstance(Type service, string key, object implementation)
        {
            RegisterHandler(service, key, _ => implementation);
        }

        /// <summary>
        /// The instance is created on first resolution, by this container, and shared from then on,
        /// also by child containers.
        /// </summary>
        public void RegisterSingleton(Type service, string key, Type implementation)
        {
            object singleton = null;
            var gate = new object();
            RegisterHandler(service, key, _ =>
            {
                lock (gate)
                {
                    return singleton ?? (singleton = BuildInstance(implementation));
                }
            });
        }

        /// <summary>
        /// Each resolution builds a new instance with the resolving container.
        /// </summary>
        public void RegisterPerRequest(Type service, string key, Type implementation)
        {
            RegisterHandler(service, key, container => container.BuildInstance(implementation));
        }

        public void RegisterHandler(Type service, string key, Func<SimpleContainer, object> handler)
        {
            lock (registrations)
            {
                registrations.Add(new Registration { Service = service, Key = key, Handler = handler });
            }
        }

        /// <summary>
        /// Removes every registration of the service under exactly this key.
        /// </summary>
        public void UnregisterHandler(Type service, string key)
        {
            lock (registrations)
            {
                registrations.RemoveAll(r => r.Service == service && r.Key == key);
            }
        }

        public SimpleContainer Singleton<TService, TImplementation>(string key = null) where TImplementation : TService
        {
            RegisterSingleton(typeof(TService), key, typeof(TImplementation));
            return this;
        }

        public SimpleContainer PerRequest<TService, TImplementation>(string key = null) where TImplementation : TService
        {
            RegisterPerRequest(typeof(TService), key, typeof(TImplementation));
            return this;
        }

        /// <summary>
        /// With a null service the key alone selects; with a null key the first registration of the
        /// service is used, whatever its key. An unregistered IEnumerable&lt;T&gt; gives all instances
        /// of T.
        /// </summary>
        public object GetInstance(Type service, string key)
        {
            Registration registration;
            lock (registrations)
            {
                registration = registrations.FirstOrDefault(r =>
                    (service == null || r.Service == service) && (key == null || r.Key == key));
            }

            if (registration != null)
            {
                return registration.Handler(this);
            }

            var itemType = GetEnumerableItemType(service);
            return itemType != null ? ToArray(itemType, GetAllInstances(itemType)) : null;
        }

        public T GetInstance<T>(string key = null)
        {
            return (T)GetInstance(typeof(T), key);
        }

        public IEnumerable<object> GetAllInstances(Type service)
        {
            List<Registration> matches;
            lock (registrations)
            {
                matches = registrations.Where(r => r.Service == service).ToList();
            }

            return matches.Select(r => r.Handler(this)).ToList();
        }

        /// <summary>
        /// Sets each public writable interface-typed property for which the container has a
        /// registration; other properties keep their values.
        /// </summary>
        public void BuildUp(object instance)
        {
            var properties = instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && p.GetSetMethod() != null && p.PropertyType.IsInterface && p.GetIndexParameters().Length == 0);
            foreach (var property in properties)
            {
                var value = GetInstance(property.PropertyType, null);
                if (value != null)
                {
                    property.SetValue(instance, value, null);
                }
            }
        }

        /// <summary>
        /// The child starts with the parent's registrations; what is registered or removed in the
        /// child stays there.
        /// </summary>
        public SimpleContainer CreateChildContainer()
        {
            lock (registrations)
            {
                return new SimpleContainer(registrations);
            }
        }

        private object BuildInstance(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                return Activator.CreateInstance(type);
            }

            var arguments = constructor.GetParameters().Select(p => GetInstance(p.ParameterType, null)).ToArray();
            return constructor.Invoke(arguments);
        }

        private static Array ToArray(Type itemType, IEnumerable<object> items)
        {
            var instances = items.ToList();
            var array = Array.CreateInstance(itemType, instances.Count);
            for (var i = 0; i < instances.Count; i++)
            {
                array.SetValue(instances[i], i);
            }
            return array;
        }

        private static Type GetEnumerableItemType(Type service)
        {
            return service != null && service.IsGenericType && service.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? service.GetGenericArguments()[0]
                : null;
        }
    }
}
