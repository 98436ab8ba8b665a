using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.App;
using Moq;
using NorbeTia.Interfaces;
using NorbeTia.Utils;
using NorbeTia.Utils.App;

namespace JalleRio.Windows.Tests.Start
{
    /// <summary>
    /// The container as CoreAppBootstrapper.Configure fills it: the core registrations, then the
    /// attribute scan of BootstrapperConfigurator over the program's assemblies, then the
    /// dependency container. WPF does not load under Mono, so the scan sees only the types that
    /// load without it, and the WPF-only services are left out: the window managers resolve to
    /// null; the window and view monitors, the editor loading monitor (which watches windows) and
    /// the card collection (which WPF binds across threads) are doubles; the UI scheduler runs at once.
    /// </summary>
    public static class ProgramContainer
    {
        /// <param name="first">Registrations that stand over the program's, such as the web API stand-in.</param>
        public static SimpleContainer Fill(Action<SimpleContainer> first = null)
        {
            var container = new SimpleContainer();
            first?.Invoke(container);
            foreach (var windowManager in new[] { typeof(ICoreLorvinoWindowManager), typeof(ILorvinoWindowManager), typeof(IWindowManager) })
            {
                container.RegisterHandler(windowManager, null, _ => null);
            }

            var windows = new Mock<IChildWindowStatusMonitor> { DefaultValue = DefaultValue.Mock };
            Register(container, windows.As<IEditorStatusMonitor>().Object, typeof(IChildWindowStatusMonitor), typeof(IEditorStatusMonitor));
            var views = new Mock<ICoreViewManager> { DefaultValue = DefaultValue.Mock };
            Register(container, views.Object, typeof(ICoreViewManager), typeof(IViewManager));
            Register(container, Mock.Of<IEditorLoadingTimeMonitoring>(), typeof(IEditorLoadingTimeMonitoring));
            Register(container, new Mock<ISynchronizedLorvinoCardViewModelCollection> { DefaultValue = DefaultValue.Mock }.Object, typeof(ISynchronizedLorvinoCardViewModelCollection));

            var scheduler = new Mock<ISchedulerHelper>();
            scheduler.Setup(s => s.UIScheduler).Returns(ImmediateScheduler.Instance);
            scheduler.Setup(s => s.UITaskScheduler).Returns(TaskScheduler.Default);
            scheduler.Setup(s => s.TimerScheduler).Returns(Scheduler.Default);
            scheduler.Setup(s => s.ScheduleTaskToRun(It.IsAny<Func<Task>>())).Returns<Func<Task>>(Task.Run);
            scheduler.Setup(s => s.ScheduleTaskToRun(It.IsAny<Action>())).Returns<Action>(Task.Run);
            scheduler.Setup(s => s.StartTimeMeasure()).Returns(() => new TimeMeasure(TimeSpan.Zero));
            scheduler.Setup(s => s.CreateTimeoutTokenSource(It.IsAny<TimeSpan>())).Returns<TimeSpan>(t => new CancellationTokenSource(t));
            Register(container, scheduler.Object, typeof(ISchedulerHelper));

            new CoreBootstrapperConfigurator(container).ConfigureCoreSpecificServices();

            var scan = new BootstrapperConfigurator(typeof(CoreBootstrapperConfigurator).Assembly, container);
            var register = typeof(BootstrapperConfigurator).GetMethod("RegisterTypeIfNeeded", BindingFlags.NonPublic | BindingFlags.Instance);
            var registered = new Dictionary<Type, Type>();
            foreach (var assembly in scan.GetAssemblies().Where(a => a.GetName().Name != "JalleRio.Windows.FakeServices"))
            {
                foreach (var type in LoadableTypes(assembly).Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericType))
                {
                    register.Invoke(scan, new object[] { type, registered, false });
                }
            }

            var dependencyContainer = typeof(BootstrapperConfigurator).GetNestedType("DependencyContainer", BindingFlags.NonPublic);
            container.RegisterHandler(typeof(IDependencyContainer), null, c => Activator.CreateInstance(dependencyContainer, c));
            IoC.GetInstance = container.GetInstance;
            return container;
        }

        private static void Register(SimpleContainer container, object instance, params Type[] services)
        {
            foreach (var service in services)
            {
                container.RegisterInstance(service, null, instance);
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
