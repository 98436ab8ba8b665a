using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public class LorvinoDescriptorFactory : ILorvinoDescriptorFactory
    {
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly IDefaultLorvinoTitleProvider defaultLorvinoTitleProvider;

        public LorvinoDescriptorFactory(
            IPreferencesDataStorage preferencesDataStorage,
            IDefaultLorvinoTitleProvider defaultLorvinoTitleProvider)
        {
            this.preferencesDataStorage = preferencesDataStorage;
            this.defaultLorvinoTitleProvider = defaultLorvinoTitleProvider;
        }

        public virtual LorvinoDescriptor CreateEmpty(Lid lid)
        {
            var userAccount = this.preferencesDataStorage.UserAccount;
            // The time is read once, so CreatedAt and LastModifiedAt always hold the same value.
            var now = DateTimeExtensions.NowBudapestLocalTime();
            return new LorvinoDescriptor
            {
                Lid = lid,
                Oid = Oid.Empty,
                OwnerId = userAccount.UserId,
                CanDelete = true,
                CanEdit = true,
                CanComment = true,
                CreatedAt = now,
                LastModifiedAt = now,
                Copyright = false
            };
        }

        /// <summary>
        /// A new local lorvino is private, already downloaded and gets a fresh LorvinoState, with
        /// its title taken from the default title provider.
        /// </summary>
        public LorvinoDescriptor CreateLocal(Lid lid)
        {
            var lorvinoDescriptor = CreateEmpty(lid);

            lorvinoDescriptor.Title = defaultLorvinoTitleProvider.Title;
            lorvinoDescriptor.PrivacyLevel = DesktopPrivacyLevel.Private;
            lorvinoDescriptor.LorvinoState = new LorvinoState();
            lorvinoDescriptor.IsDownloaded = true;
            lorvinoDescriptor.IsDownloadable = true;
            return lorvinoDescriptor;
        }

        /// <summary>
        /// Only Description, Hash and SchemaVersion are taken from the source. Owner, rights, Oid
        /// and timestamps come fresh from CreateEmpty, and the copy is private whatever the
        /// source's privacy level was.
        /// </summary>
        public LorvinoDescriptor CreateLocalCopyOf(LorvinoDescriptor lorvinoDescriptor, Lid newLid, string newTitle)
        {
            var lorvinoDescriptorCopy = CreateEmpty(newLid);

            lorvinoDescriptorCopy.Description = lorvinoDescriptor.Description;
            lorvinoDescriptorCopy.PrivacyLevel = DesktopPrivacyLevel.Private;
            lorvinoDescriptorCopy.Title = newTitle;

            lorvinoDescriptorCopy.LorvinoState = new LorvinoState();
            lorvinoDescriptorCopy.IsDownloaded = true;
            lorvinoDescriptorCopy.IsDownloadable = true;
            lorvinoDescriptorCopy.Hash = lorvinoDescriptor.Hash;
            lorvinoDescriptorCopy.SchemaVersion = lorvinoDescriptor.SchemaVersion;

            return lorvinoDescriptorCopy;
        }

        /// <summary>
        /// Every value comes from the remote record. SyncedVersion is null while OnlineVersion is
        /// set, and IsDownloaded and LorvinoState are not assigned here.
        /// </summary>
        public LorvinoDescriptor CreateFromRemoteLorvino(RemoteLorvino remoteLorvino, Lid lid)
        {
            return new LorvinoDescriptor
            {
                Lid = lid,
                Oid = remoteLorvino.Id,

                OnlineVersion = remoteLorvino.CurrentVersion,
                SyncedVersion = null,

                CreatedAt = remoteLorvino.CreatedAt,
                LastModifiedAt = remoteLorvino.ModifiedAt,

                OwnerId = remoteLorvino.OwnerId,

                CanEdit = remoteLorvino.CanEdit,
                CanComment = remoteLorvino.CanComment,
                CanDelete = remoteLorvino.CanDelete,

                Title = remoteLorvino.Title,
                Description = remoteLorvino.Description,
                PrivacyLevel = remoteLorvino.GetPrivacyLevel(),

                ThumbnailUrl = remoteLorvino.ThumbnailUrl,
                Copyright = remoteLorvino.Copyright,
                SchemaVersion = remoteLorvino.Schema
            };
        }

        /// <summary>
        /// No Lid, Oid or owner is set. The placeholder counts as downloaded but not downloadable,
        /// and both timestamps share one reading of the clock.
        /// </summary>
        public LorvinoDescriptor CreatePlaceholderForImport()
        {
            var now = DateTimeExtensions.NowBudapestLocalTime();
            return new LorvinoDescriptor
            {
                CreatedAt = now,
                LastModifiedAt = now,
                IsDownloadable = false,
                LorvinoState = new LorvinoState(),
                IsDownloaded = true,
                PrivacyLevel = DesktopPrivacyLevel.Private
            };
        }
    }
}
