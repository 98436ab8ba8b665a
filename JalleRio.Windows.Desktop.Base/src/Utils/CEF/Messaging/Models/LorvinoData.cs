/*
 * Message payload pairing a serialized descriptor with an XML file path. It is read from a CEF
 * list value and written as a ReturnLorvinoData process message, with the descriptor in slot 0 and
 * the path in slot 1.
 */
using JalleRio.Windows.Desktop.Cef.Utils.Messaging;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.Messaging.Models
{
	using Cef.Models.Messaging;

	public class LorvinoData : CefMessageData
	{
		/// <summary>
		/// Used to receive a message sent over a V8 context boundary.
		/// </summary>
		public LorvinoData(CefListValue arguments) : base(arguments) { }

		public LorvinoData(string lorvinoDescriptorSerialized, string lorvinoXmlFilePath)
		{
			LorvinoDescriptorSerialized = lorvinoDescriptorSerialized;
			LorvinoXmlFilePath = lorvinoXmlFilePath;
		}

		public string LorvinoDescriptorSerialized { get; private set; }
		public string LorvinoXmlFilePath { get; private set; }

		/// <summary>
		/// Both strings must be non-empty; a message whose arguments were missing or empty reads as
		/// invalid.
		/// </summary>
		public bool IsValid { get { return !string.IsNullOrEmpty(LorvinoDescriptorSerialized) && !string.IsNullOrEmpty(LorvinoXmlFilePath); } }

		/// <summary>
		/// Indexes must match CreateCefProcessMessage: 0 is the descriptor and 1 the path; changing
		/// only one side mixes up the fields.
		/// </summary>
		protected override void GetDataFromArguments(CefListValue arguments)
		{
			LorvinoDescriptorSerialized = arguments.GetString(0);
			LorvinoXmlFilePath = arguments.GetString(1);
		}

		public override CefProcessMessage CreateCefProcessMessage()
		{
			var message = CefProcessMessage.Create(CefMessageType.ReturnLorvinoData.ToString());
			message.Arguments.SetString(0, LorvinoDescriptorSerialized);
			message.Arguments.SetString(1, LorvinoXmlFilePath);
			return message;
		}
	}
}
