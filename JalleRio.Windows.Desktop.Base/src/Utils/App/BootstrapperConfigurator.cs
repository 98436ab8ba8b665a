/*
 * Fills a Caliburn SimpleContainer from attributes on the application's own types. GetAssemblies
 * walks the main assembly and, depth first, every own assembly it references. Configure passes
 * each concrete non-generic class to RegisterTypeIfNeeded, which registers it for its
 * InheritedExport interfaces or its Export contract, as a singleton when its creation policy is
 * Shared. A shared map of which type claimed each service lets a derived class replace its base
 * and makes other clashes throw. Fake services load after all real ones and override them, and
 * IWindowManager and IDependencyContainer are registered by hand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using JalleRio.Windows.Common.Constants;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Common.Logging;
using StructuredLogging = JalleRio.Windows.Logging.StructuredLogging;
using JalleRio.Windows.PdomIntegration;

namespace JalleRio.Windows.Desktop.Utils.App
{
    public class BootstrapperConfigurator
    {
        private readonly Assembly mainAssembly;
        private readonly SimpleContainer container;

        public BootstrapperConfigurator(Assembly mainAssembly, SimpleContainer container)
        {
            this.mainAssembly = mainAssembly;
            this.container = container;
        }

        /// <summary>
        /// Yields lazily, so an assembly loads only when iteration reaches it. Each reference
        /// accepted by Assemblies.IsOwnAssembly is loaded once, keyed by full name; other
        /// references are never followed.
        /// </summary>
        public IEnumerable<Assembly> GetAssemblies()
        {
            var resolvedAssemblies = new HashSet<string>();
            var stack = new Stack<Assembly>();
            stack.Push(mainAssembly);
            do
            {
                var asm = stack.Pop();

                yield return asm;

                foreach (var referencedAssembly in asm.GetReferencedAssemblies())
                {
                    if (Assemblies.IsOwnAssembly(referencedAssembly.Name) && !resolvedAssemblies.Contains(referencedAssembly.FullName))
                    {
                        stack.Push(Assembly.Load(referencedAssembly));
                        resolvedAssemblies.Add(referencedAssembly.FullName);
                    }
                }
            }
            while (stack.Count > 0);
        }

        /// <summary>
        /// Throws when type is not assignable to service; calls to it are kept only when DEBUG is
        /// defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyServiceRegistration(Type service, Type type)
        {
            if (!service.IsAssignableFrom(type))
                throw new InvalidOperationException($"{type} does not implement {service}");
        }

        /// <summary>
        /// True when service lives in an own assembly and carries InheritedExport, itself or
        /// through an extended interface that passes the same test; interfaces from foreign
        /// assemblies are never services here.
        /// </summary>
        private bool IsOwnServiceAndInheritedExportRecursively(Type service)
        {
            if (!Assemblies.IsOwnAssembly(service.Assembly.GetAssemblyName())) return false;
            var attribute = service.GetCustomAttribute<InheritedExportAttribute>();
            if (attribute != null)
                return true;

            foreach (var serviceType in service.GetInterfaces())
            {
                if (IsOwnServiceAndInheritedExportRecursively(serviceType))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// For each service a type offers, settles clashes with the previous holder in
        /// registeredServices: clearPreviousHandler replaces it, a base of the holder is skipped, a
        /// subclass of the holder replaces it, and anything else throws unless the service has
        /// AllowMultipleExport metadata set to true. The first service registered gets the real
        /// registration and later ones forward to it, so a shared class behind IA and IB yields one
        /// instance for both.
        /// </summary>
        private void RegisterTypeIfNeeded(Type type, Dictionary<Type, Type> registeredServices, bool clearPreviousHandler)
        {
            // PartNotDiscoverable takes a class out of scanning entirely.
            if (type.GetCustomAttribute<PartNotDiscoverableAttribute>() != null)
            {
                return;
            }

            // A missing attribute or any other policy means per-request registration.
            var singleton = type.GetCustomAttribute<PartCreationPolicyAttribute>()?.CreationPolicy == CreationPolicy.Shared;

            var exportAttribute = type.GetCustomAttribute<ExportAttribute>();
            var contractName = exportAttribute?.ContractName;
            bool useContract = (exportAttribute?.ContractType != null);

            // An Export with a ContractType registers only that contract and skips the
            // own-assembly check; otherwise every implemented interface is a candidate.
            var serviceTypes = useContract ? new[] {exportAttribute.ContractType} : type.GetInterfaces();
            Type primaryRegisteredType = null;
            foreach (var service in serviceTypes)
            {
                if (!useContract && !IsOwnServiceAndInheritedExportRecursively(service)) continue;

                Type previouslyRegisteredService;

                if (registeredServices.TryGetValue(service, out previouslyRegisteredService))
                {
                    if (clearPreviousHandler)
                    {
                        registeredServices[service] = null;
                        container.UnregisterHandler(service, contractName);
                    }
                    else if (type.IsAssignableFrom(previouslyRegisteredService))
                    {
                        // skip this service, it's been registered by a "stronger" implementation
                        continue;
                    }
                    else if (previouslyRegisteredService.IsAssignableFrom(type))
                    {
                        registeredServices[service] = null;
                        container.UnregisterHandler(service, contractName);
                    }
                    else if (service.GetCustomAttributes<ExportMetadataAttribute>().All(x => x.Name != "AllowMultipleExport" || x.Name == "AllowMultipleExport" && !(bool) x.Value))
                    {
                        throw new InvalidOperationException($"{service} is already registered by {previouslyRegisteredService}, cannot register to {type}");
                    }
                }

                if (primaryRegisteredType != null)
                {
                    // Resolves through the first service, reusing its lifetime instead of adding a
                    // second registration of the type.
                    container.RegisterHandler(service, contractName, c => c.GetInstance(primaryRegisteredType, contractName));
                }
                else
                {
                    if (singleton)
                        container.RegisterSingleton(service, contractName, type);
                    else
                        container.RegisterPerRequest(service, contractName, type);

                    primaryRegisteredType = service;
                }

                // Records the winner so later types are compared against it.
                registeredServices[service] = type;
            }
        }

        /// <summary>
        /// Calls exist only when DEBUG or ACCEPTANCE_TEST is defined, and even then fakes load only
        /// if an acceptance test started the app. Each fake type goes through RegisterTypeIfNeeded
        /// with clearPreviousHandler set, replacing any real registration of the same service.
        /// </summary>
        [Conditional("DEBUG")]
        [Conditional("ACCEPTANCE_TEST")]
        public void RegisterFakeServices(Assembly fakeServicesAssembly, Dictionary<Type, Type> registeredServices)
        {
            if (!Application.Current.StartedByAcceptanceTest())
            {
                return;
            }

            if (fakeServicesAssembly == null)
            {
                throw new InvalidOperationException(string.Format("No {0} found in references.", "JalleRio.Windows.FakeServices"));
            }
            
            var allTypes = fakeServicesAssembly.GetTypes();
            foreach (var type in allTypes)
            {
                RegisterTypeIfNeeded(type, registeredServices, true);
            }
        }

        /// <summary>
        /// The fakes assembly is held back from the scan so RegisterFakeServices sees every real
        /// registration first; the clash map is cleared once registration ends.
        /// </summary>
        public virtual void Configure()
        {
            var requiredExports = new[] { typeof(ProductConstants), typeof(ProductUrls), typeof(FluentHttpClient), typeof(StructuredLogging), typeof(PdomServiceProvider) };

            var registeredServices = new Dictionary<Type, Type>();
            Assembly fakeServicesAssembly = null;

            // these are the Assemblies what the container knows about
            foreach (var asm in GetAssemblies())
            {
                // Fakes register only through RegisterFakeServices, never over the real services.
                if (asm.GetAssemblyName() == Assemblies.FakeServiceAssemblyName)
                {
                    fakeServicesAssembly = asm;
                    continue;
                }

                // these are the types defined by the given assemblies
                foreach (var type in asm.GetTypes())
                {
                    if (type.IsClass && !type.IsAbstract && !type.IsGenericType)
                    {
                        RegisterTypeIfNeeded(type, registeredServices, false);
                    }
                }
            }

            RegisterFakeServices(fakeServicesAssembly, registeredServices);
            registeredServices.Clear();

            var lorvinoWindowManager = typeof(ILorvinoWindowManager);

            // Caliburn's IWindowManager resolves to the app's ILorvinoWindowManager registration.
            container.RegisterHandler(typeof(IWindowManager), null, c => c.GetInstance(lorvinoWindowManager, null));
            // Each resolution wraps the resolving container in a new DependencyContainer.
            container.RegisterHandler(typeof(IDependencyContainer), null, c => new DependencyContainer(c));
        }
        
        /// <summary>
        /// Resolves services from the wrapped container, optionally supplying constructor arguments
        /// by type.
        /// </summary>
        private sealed class DependencyContainer : IDependencyContainer
        {
            private readonly SimpleContainer container;

            public DependencyContainer(SimpleContainer container)
            {
                this.container = container;
            }

            public T Get<T>()
            {
                return container.GetInstance<T>();
            }
            
            /// <summary>
            /// A child container returns arg for T1, so building T injects arg wherever its
            /// constructor takes a T1; that handler is then removed from the child.
            /// </summary>
            public T Get<T, T1>(T1 arg)
            {
                var childContainer = container.CreateChildContainer();
                childContainer.RegisterHandler(typeof(T1), null, _ => arg);

                var result = childContainer.GetInstance<T>();

                childContainer.UnregisterHandler(typeof(T1), null);

                return result;
            }

            /// <summary>
            /// Same as the one-argument form, with handlers for both T1 and T2.
            /// </summary>
            public T Get<T, T1, T2>(T1 arg, T2 arg2)
            {
                var childContainer = container.CreateChildContainer();
                childContainer.RegisterHandler(typeof(T1), null, _ => arg);
                childContainer.RegisterHandler(typeof(T2), null, _ => arg2);

                var result = childContainer.GetInstance<T>();

                childContainer.UnregisterHandler(typeof(T1), null);
                childContainer.UnregisterHandler(typeof(T2), null);

                return result;
            }
        }
    }
}
