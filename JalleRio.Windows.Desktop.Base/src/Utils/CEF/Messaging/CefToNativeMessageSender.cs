/*
 * Sends a RequestLorvinoData message carrying an id to the browser adapter given at construction,
 * inside a context obtained from that adapter.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using JalleRio.Windows.Desktop.Cef.Utils.Messaging;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Messaging.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.Messaging
{
	public class CefToNativeMessageSender : ICefToNativeMessageSender
	{
		private readonly ICefBrowserAdapter browser;

		public CefToNativeMessageSender(ICefBrowserAdapter browser)
		{
			this.browser = browser;
		}

		public void RequestLorvinoFileNames(string oid)
		{
			// The using block disposes the context right after the send, so it is held only for
			// this one message.
			using (browser.GetContext())
			{
				browser.SendMessage(new RequestLorvinoData(oid));
			}
		}
	}
}
