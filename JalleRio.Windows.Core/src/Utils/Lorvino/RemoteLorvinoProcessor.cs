/*
 * Merges one server item into the local store, matching it by its server oid. If no descriptor
 * exists, a new one is built with the given lid or a generated one, and then saved. Otherwise the
 * existing descriptor's fields are overwritten from the server copy, but only when an update is
 * allowed. Creation, update and saving are virtual, so a subclass can change them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
	public class RemoteLorvinoProcessor : Interfaces.IRemoteLorvinoProcessor
	{
		readonly ILorvinoStore lorvinoStore;
		readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;
		readonly IChildWindowStatusMonitor childWindowStatusMonitor;
		readonly ISyncCommandList syncCommandList;
		readonly ILorvinoDescriptorFactory lorvinoDescriptorFactory;

		public RemoteLorvinoProcessor(ILorvinoStore lorvinoStore, ILorvinoDescriptorFilter lorvinoDescriptorFilter, 
			IChildWindowStatusMonitor childWindowStatusMonitor, ISyncCommandList syncCommandList, 
			ILorvinoDescriptorFactory lorvinoDescriptorFactory)
		{
			this.lorvinoStore = lorvinoStore;
			this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
			this.childWindowStatusMonitor = childWindowStatusMonitor;
			this.syncCommandList = syncCommandList;
			this.lorvinoDescriptorFactory = lorvinoDescriptorFactory;
		}

		/// <summary>
		/// Returns null only when remoteLorvino is null; otherwise returns the new or existing
		/// descriptor, which is always marked as downloaded from the server, even when the update
		/// was skipped.
		/// </summary>
		public async Task<LorvinoDescriptor> AddRemoteLorvinoToStore(RemoteLorvino remoteLorvino, string lid)
		{
			LorvinoDescriptor lorvinoDescriptor = null;

			if (remoteLorvino != null)
			{
				// Matching is by server oid; the lid argument is used only when a new descriptor
				// has to be created.
				lorvinoDescriptor = lorvinoDescriptorFilter.GetLorvinoDescriptorByOid(remoteLorvino.Id);

				if (lorvinoDescriptor == null)
				{
					// A null or invalid lid string is replaced by a freshly generated unique lid
					// in CreateNewLorvinoDescriptor.
					lorvinoDescriptor = CreateNewLorvinoDescriptor(remoteLorvino, Lid.Create(lid));

					// The save is awaited before the downloaded flag is set below, so that flag is
					// set only after the descriptor is saved.
					await AddLorvinoDescriptorAsync(lorvinoDescriptor);
				}
				else
				{
					if (IsLorvinoDescriptorUpdateAllowed(lorvinoDescriptor))
					{
						UpdateLorvinoDescriptor(remoteLorvino, lorvinoDescriptor);
					}
				}

				// if a lorvino descriptor is found on the server, then it should be set as such
				lorvinoDescriptor.IsLorvinoDescriptorDownloadedFromServer = true;
			}

			return lorvinoDescriptor;
		}

		/// <summary>
		/// An update is skipped if any condition fails: a descriptor that is currently local, has
		/// its editor open, or has a pending sync command for its lid keeps its fields.
		/// </summary>
		bool IsLorvinoDescriptorUpdateAllowed(LorvinoDescriptor lorvinoDescriptor)
		{
			return lorvinoDescriptor.IsCurrentlyLocal() == false &&
				!childWindowStatusMonitor.IsEditorOpened(lorvinoDescriptor.Lid) &&
				!syncCommandList.Contains(lorvinoDescriptor.Lid);
		}

		/// <summary>
		/// Changes only the descriptor object; unlike the creation path, no store save is called
		/// here.
		/// </summary>
		public virtual void UpdateLorvinoDescriptor(RemoteLorvino remoteLorvino, LorvinoDescriptor lorvinoDescriptor)
		{
			lorvinoDescriptor.ThumbnailUrl = remoteLorvino.ThumbnailUrl;
			lorvinoDescriptor.CanEdit = remoteLorvino.CanEdit;
			lorvinoDescriptor.CanComment = remoteLorvino.CanComment;
			lorvinoDescriptor.CanDelete = remoteLorvino.CanDelete;
			lorvinoDescriptor.Title = remoteLorvino.Title;
			lorvinoDescriptor.Description = remoteLorvino.Description;
			// Privacy is derived through GetPrivacyLevel rather than copied as a field. The
			// server's ModifiedAt and CurrentVersion become the online timestamp and online
			// version.
			lorvinoDescriptor.PrivacyLevel = remoteLorvino.GetPrivacyLevel();
			lorvinoDescriptor.LastModifiedAtOnline = remoteLorvino.ModifiedAt;
			lorvinoDescriptor.Copyright = remoteLorvino.Copyright;
			lorvinoDescriptor.OnlineVersion = remoteLorvino.CurrentVersion;
		}

		public virtual LorvinoDescriptor CreateNewLorvinoDescriptor(RemoteLorvino remoteLorvino, Lid lid)
		{
			// An invalid lid is swapped for one that the store generates as unique, before the
			// factory builds the descriptor.
			if (!lid.IsValid())
			{
				lid = lorvinoStore.GenerateNewUniqueLid();
			}

			return lorvinoDescriptorFactory.CreateFromRemoteLorvino(remoteLorvino, lid);
		}

		public virtual async Task AddLorvinoDescriptorAsync(LorvinoDescriptor lorvinoDescriptor)
		{
			await lorvinoStore.AddAndSaveLorvinoDescriptorAsync(lorvinoDescriptor);
		}
	}
}
