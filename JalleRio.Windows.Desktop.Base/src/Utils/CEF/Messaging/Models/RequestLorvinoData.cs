/*
 * Request payload holding one id string, written to argument 0 of a RequestLorvinoData process
 * message and read back from that same slot.
 */
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Cef.Models.Messaging;
using JalleRio.Windows.Desktop.Cef.Utils.Messaging;

namespace JalleRio.Windows.Desktop.Utils.CEF.Messaging.Models
{
	public class RequestLorvinoData : CefMessageData
	{
		public RequestLorvinoData(CefListValue arguments) : base(arguments) { }

		public RequestLorvinoData(string oid)
		{
			Oid = oid;
		}

		public string Oid { get; private set; }

		protected override void GetDataFromArguments(CefListValue arguments)
		{
			// Reads slot 0, the one CreateCefProcessMessage writes.
			Oid = arguments.GetString(0);
		}

		public override CefProcessMessage CreateCefProcessMessage()
		{
			var message = CefProcessMessage.Create(CefMessageType.RequestLorvinoData.ToString());
			message.Arguments.SetString(0, Oid);
			return message;
		}
	}
}
