// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    /// <summary>
    /// Starts the framework for an application: fills AssemblySource, runs Configure, points IoC at
    /// the GetInstance override and, when asked to, hooks the application's startup, exit and
    /// unhandled-exception events.
    /// </summary>
    public abstract class BootstrapperBase
    {
        private readonly bool useApplication;
        private bool isInitialized;

        protected BootstrapperBase(bool useApplication = true)
        {
            this.useApplication = useApplication;
        }

        protected Application Application { get; private set; }

        /// <summary>
        /// Runs once; in a designer the design-time start is used instead of the runtime one.
        /// </summary>
        public void Initialize()
        {
            if (isInitialized)
            {
                return;
            }
            isInitialized = true;

            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                StartDesignTime();
            else
                StartRuntime();
        }

        protected virtual void StartDesignTime()
        {
            StartFramework();
        }

        protected virtual void StartRuntime()
        {
            if (useApplication)
            {
                Application = Application.Current;
                Application.Startup += OnStartup;
                Application.Exit += OnExit;
                Application.DispatcherUnhandledException += OnUnhandledException;
            }
            StartFramework();
        }

        private void StartFramework()
        {
            AssemblySource.Instance.Clear();
            AssemblySource.Instance.AddRange(SelectAssemblies());

            Configure();

            IoC.GetInstance = GetInstance;
        }

        /// <summary>
        /// The assemblies searched for views; by default the bootstrapper's own.
        /// </summary>
        protected virtual IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] { GetType().Assembly };
        }

        protected virtual void Configure()
        {
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new[] { Activator.CreateInstance(service) };
        }

        protected virtual void BuildUp(object instance)
        {
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual void OnExit(object sender, EventArgs e)
        {
        }

        protected virtual void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Shows the model resolved for the type in a window through the IWindowManager from IoC,
        /// and makes that window the application's main window.
        /// </summary>
        protected void DisplayRootViewFor<TViewModel>(IDictionary<string, object> settings = null)
        {
            var viewModel = IoC.GetInstance(typeof(TViewModel), null);
            IoC.Get<IWindowManager>().ShowWindow(viewModel, null, settings);

            var application = Application.Current;
            var window = application?.Windows.OfType<Window>().FirstOrDefault(w => w.DataContext == viewModel);
            if (window != null)
            {
                application.MainWindow = window;
            }
        }
    }
}
