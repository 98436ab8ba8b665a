/*
 * Sender toward the CEF side that takes a descriptor filter, a store and a serialization helper
 * through its constructor and keeps them in read-only fields.
 */
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Messaging.Models;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.CEF.Messaging
{
	public class NativeToCefMessageSender : INativeToCefMessageSender
	{
		private readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;
		private readonly ILorvinoStore lorvinoStore;
		private readonly ISerializationHelper serializationHelper;

		public NativeToCefMessageSender(
			ILorvinoDescriptorFilter lorvinoDescriptorFilter,
			ILorvinoStore lorvinoStore,
			ISerializationHelper serializationHelper)
		{
			this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
			this.lorvinoStore = lorvinoStore;
			this.serializationHelper = serializationHelper;
		}
	}
}
