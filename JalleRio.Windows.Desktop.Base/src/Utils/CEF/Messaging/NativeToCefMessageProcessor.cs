/*
 * Turns incoming CEF process messages into typed payloads and publishes them on an observable. The
 * message name is parsed into a CefMessageType. Only ReturnLorvinoData is handled; it becomes a
 * LorvinoData pushed to ResultMessageProvider subscribers.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalleRio.Windows.Desktop.Cef.Models.Messaging;
using JalleRio.Windows.Desktop.Cef.Utils.Messaging;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Messaging.Models;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.Messaging
{
	public class NativeToCefMessageProcessor : INativeToCefMessageProcessor
	{
		public NativeToCefMessageProcessor()
		{
			resultMessageProcessor = new Subject<CefMessageData>();
		}

		public IObservable<CefMessageData> ResultMessageProvider
		{
			get { return resultMessageProcessor; }
		}

		private readonly ISubject<CefMessageData> resultMessageProcessor;
		
		public void ProcessMessage(CefProcessMessage message)
		{
			CefMessageType messageType;
			// An unrecognized name leaves messageType at the enum's default value; the switch
			// ignores any type other than ReturnLorvinoData.
			Enum.TryParse(message.Name, out messageType);

			switch (messageType)
			{
				case CefMessageType.ReturnLorvinoData:
					ProcessReturnLorvinoData(message.Arguments);
					break;
			}
		}

		private void ProcessReturnLorvinoData(CefListValue arguments)
		{
			var returnData = new LorvinoData(arguments);
			// A plain Subject pushes synchronously to current subscribers only; anyone subscribing
			// later does not receive this payload.
			resultMessageProcessor.OnNext(returnData);
		}
	}
}
