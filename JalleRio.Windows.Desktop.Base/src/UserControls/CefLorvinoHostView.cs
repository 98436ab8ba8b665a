/*
 * Base view for CefGlue-hosted content: the constructor resolves a T request handler and an
 * ILorvinoCefBrowserDisposer from the Caliburn.Micro container and passes the handler to the
 * disposer. Dispose hands DisposeAndClearReferences to the disposer's StartDisposing instead of
 * disposing right away, so base disposal and reference clearing run only when that callback is
 * invoked.
 */
using Caliburn.Micro;
using JalleRio.Windows.Desktop;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using System;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.UserControls
{
	public abstract class CefLorvinoHostView<T> :
		LorvinoHostView<LorvinoCefHost>
		where T : ICefRequestHandler
	{
		private ILorvinoCefBrowserDisposer lorvinoCefBrowserDisposeManager;
		public CefLorvinoHostView()
		{
			this.RequestHandler = IoC.Get<T>();
			this.lorvinoCefBrowserDisposeManager = IoC.Get<ILorvinoCefBrowserDisposer>();
			this.lorvinoCefBrowserDisposeManager.RequestHandler = this.RequestHandler as ICefRequestHandler;
		}
		protected T RequestHandler { get; private set; }
		public override void Dispose()
		{
			this.lorvinoCefBrowserDisposeManager.StartDisposing(this.DisposeAndClearReferences);
		}
		private void DisposeAndClearReferences()
		{
			base.Dispose();
			this.RequestHandler = default(T);
			this.lorvinoCefBrowserDisposeManager = null;
		}
		public void ShowDevTools()
		{
			// Opens developer tools in a parentless popup titled DevTools; nothing happens when
			// LorvinoHost is null.
			var windowInfo = CefWindowInfo.Create();
			windowInfo.SetAsPopup(IntPtr.Zero, "DevTools");
			this.LorvinoHost?.LorvinoCefBrowser.ShowDevTools(windowInfo, new DefaultCefClient(), new CefBrowserSettings(), default(CefPoint));
		}
	}
}
