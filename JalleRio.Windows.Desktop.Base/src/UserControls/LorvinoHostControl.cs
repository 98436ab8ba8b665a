/*
 * Base WPF control that resolves a request handler of type T and a browser disposer from
 * Caliburn's IoC container, and shares the handler with the disposer; Dispose hands teardown to
 * the disposer, which calls back to dispose the subclass's browser host and clear references.
 */
using System;
using System.Windows.Controls;
using Caliburn.Micro;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;

namespace JalleRio.Windows.Desktop.UserControls
{
    public abstract class LorvinoHostControl<T> : UserControl, IDisposable where T : ICefRequestHandler
    {
        private ILorvinoCefBrowserDisposer lorvinoCefBrowserDisposeManager;

        protected abstract LorvinoBrowserHost BrowserHost { get; }

        public LorvinoHostControl()
        {
            this.RequestHandler = IoC.Get<T>();
            this.lorvinoCefBrowserDisposeManager = IoC.Get<ILorvinoCefBrowserDisposer>();
            // The disposer gets the same handler instance this control exposes to subclasses.
            this.lorvinoCefBrowserDisposeManager.RequestHandler = RequestHandler;
        }

        protected T RequestHandler { get; private set; }

        public virtual void Dispose()
        {
            // Nothing is released here directly; cleanup runs only when the disposer invokes the
            // callback.
            this.lorvinoCefBrowserDisposeManager.StartDisposing(DisposeAndClearReferences);
        }

        private void DisposeAndClearReferences()
        {
            this.BrowserHost.Dispose();
            this.BrowserHost.LorvinoCefBrowser = null;
            this.RequestHandler = default(T);
            this.lorvinoCefBrowserDisposeManager = null;
        }
    }
}
