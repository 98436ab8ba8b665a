/*
 * Handles process messages arriving from the CEF side. It keeps a sender and logging dependencies
 * from its constructor, and ProcessMessage parses the message name into a CefMessageType.
 */
using System;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using JalleRio.Windows.Desktop.Cef.Models.Messaging;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.Messaging
{
	public class CefToNativeMessageProcessor : ICefToNativeMessageProcessor
	{
		private readonly INativeToCefMessageSender nativeToCefMessageSender;
		
		private readonly ILogObjectFactory logObjectFactory;
		private readonly ILoggingManager loggingManager;

		public CefToNativeMessageProcessor(
			INativeToCefMessageSender nativeToCefMessageSender,
			ILogObjectFactory logObjectFactory,
			ILoggingManager loggingManager)
		{
			this.nativeToCefMessageSender = nativeToCefMessageSender;
			this.logObjectFactory = logObjectFactory;
			this.loggingManager = loggingManager;
		}

		public void ProcessMessage(ICefBrowserAdapter browserWrapper,CefProcessMessage message)
		{
			CefMessageType result;
			// When the name matches no member, result holds the enum's default value, zero;
			// parsing is case-sensitive with this overload.
			Enum.TryParse(message.Name, out result);
		}
	}
}
