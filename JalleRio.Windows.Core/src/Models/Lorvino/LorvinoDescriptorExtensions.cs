/*
 * Gathers helpers that act on LorvinoDescriptor: an emptiness test against a fixed template,
 * in-place rewrites for imported and copied descriptors, local-state checks and log-entry
 * enrichment. MakeLocal and UndoMakeLocal form a pair: MakeLocal returns a MakeLocalBackup of the
 * three fields it overwrites, and passing that backup to UndoMakeLocal puts them back. Mutating
 * helpers work on the instance they are given, so every change goes through its setters and their
 * change events.
 */
namespace JalleRio.Windows.Core.Models.Lorvino
{
    using System.Collections.Generic;
    using System.Linq;
    using Common.Logging.Interfaces;
    using Common.Logging.Models.LogFields;
    using Common.Models;
    using Common.Utils;

    public static class LorvinoDescriptorExtensions
    {
        public const int LidLength = 10;

        /// <summary>
        /// Template built once per process; its LastModifiedAt is the time the class was first
        /// initialized.
        /// </summary>
        private static readonly LorvinoDescriptor Empty = new LorvinoDescriptor
        {
            Lid = Lid.Empty,
            Oid = Oid.Empty,
            Title = string.Empty,
            LastModifiedAt = DateTimeExtensions.NowBudapestLocalTime(),
            OwnerId = UserId.Invalid,
        };

        public static bool IsEmpty(this LorvinoDescriptor lorvinoDescriptor)
        {
            // Null counts as empty; otherwise the result rests on Equals against the template.
            return lorvinoDescriptor == null || lorvinoDescriptor.Equals(Empty);
        }

        /// <summary>
        /// Changes the descriptor in place and returns the same instance. A valid Lid is kept, and
        /// newLid only replaces an invalid one. Runtime state starts over with a fresh
        /// LorvinoState.
        /// </summary>
        public static LorvinoDescriptor UpdateImportedLorvinoDescriptor(
            this LorvinoDescriptor lorvinoDescriptor,
            Lid newLid,
            UserId ownerId,
            string firstName,
            string lastName,
            string hash,
            string title,
            bool keepHashAndVersion)
        {
            var now = DateTimeExtensions.NowBudapestLocalTime();

            if (!lorvinoDescriptor.Lid.IsValid())
            {
                lorvinoDescriptor.Lid = newLid;
            }

            // Sets up ownership and rights for an imported copy: private, downloaded,
            // downloadable, editable and deletable, with both timestamps set to the same moment.
            lorvinoDescriptor.OwnerId = ownerId;
            lorvinoDescriptor.PrivacyLevel = DesktopPrivacyLevel.Private;
            lorvinoDescriptor.LorvinoState = new LorvinoState();
            lorvinoDescriptor.IsDownloaded = true;
            lorvinoDescriptor.IsDownloadable = true;
            lorvinoDescriptor.CanEdit = true;
            lorvinoDescriptor.CanDelete = true;
            lorvinoDescriptor.CreatedAt = now;
            lorvinoDescriptor.LastModifiedAt = now;
            lorvinoDescriptor.Hash = hash;
            lorvinoDescriptor.Title = title;
            // With keepHashAndVersion false, UploadedHash is cleared to null.
            if (!keepHashAndVersion)
            {
                lorvinoDescriptor.UploadedHash = null;
                lorvinoDescriptor.OnlineVersion = 0;
            }

            return lorvinoDescriptor;
        }

        /// <summary>
        /// Looks only at PrivacyLevel; a Private descriptor with ForceSynchronization set is
        /// currently local here but not by IsLocal.
        /// </summary>
        public static bool IsCurrentlyLocal(this LorvinoDescriptor lorvinoDescriptor)
        {
            return lorvinoDescriptor.PrivacyLevel == DesktopPrivacyLevel.Private;
        }

        /// <summary>
        /// Private and not forced to sync; this is the test WithDetailedLorvinoInfo logs as Local.
        /// </summary>
        public static bool IsLocal(this LorvinoDescriptor lorvinoDescriptor)
        {
            return lorvinoDescriptor.PrivacyLevel == DesktopPrivacyLevel.Private && !lorvinoDescriptor.ForceSynchronization;
        }

        /// <summary>
        /// Copies the online modification time over the local one only when it has a value, which
        /// also refreshes LastModifiedAtUtc through the setter.
        /// </summary>
        public static void UpdateLastModifiedAtFromOnlineIfExist(this LorvinoDescriptor lorvinoDescriptor)
        {
            if (lorvinoDescriptor.LastModifiedAtOnline.HasValue)
            {
                lorvinoDescriptor.LastModifiedAt = lorvinoDescriptor.LastModifiedAtOnline.Value;
            }
        }

        /// <summary>
        /// Gives a copy its new Lid and title, makes it local, and clears Oid and the renamed and
        /// deleted flags; the MakeLocal backup is discarded, so UndoMakeLocal cannot reverse this.
        /// </summary>
        public static void FixInvalidMakeACopyResult(this LorvinoDescriptor lorvinoDescriptor, Lid lid, string newTitle)
        {
            lorvinoDescriptor.Lid = lid;
            lorvinoDescriptor.Title = newTitle;
            lorvinoDescriptor.MakeLocal();

            lorvinoDescriptor.Oid = null;
            lorvinoDescriptor.IsRenamed = false;
            lorvinoDescriptor.IsDeleted = false;
        }

        public static MakeLocalBackup MakeLocal(this LorvinoDescriptor lorvinoDescriptor)
        {
            // Captures the old values before overwriting them; keep the returned backup to undo.
            var backup = new MakeLocalBackup(lorvinoDescriptor.IsDownloadable, lorvinoDescriptor.ForceSynchronization, lorvinoDescriptor.PrivacyLevel);

            lorvinoDescriptor.IsDownloadable = false;
            lorvinoDescriptor.ForceSynchronization = false;
            lorvinoDescriptor.PrivacyLevel = DesktopPrivacyLevel.Private;

            return backup;
        }

        /// <summary>
        /// Restores the three values from a backup made by MakeLocal; the nullable IsDownloadable
        /// brings back null as well.
        /// </summary>
        public static void UndoMakeLocal(this LorvinoDescriptor lorvinoDescriptor, MakeLocalBackup backup)
        {
            lorvinoDescriptor.IsDownloadable = backup.IsDownloadable;
            lorvinoDescriptor.ForceSynchronization = backup.IsForceSynchronization;
            lorvinoDescriptor.PrivacyLevel = backup.PrivacyLevel;
        }

        public static HashSet<Lid> ToLidSet(this IEnumerable<LorvinoDescriptor> lorvinoDescriptors)
        {
            // Duplicate Lids collapse, so the set can be smaller than the input.
            return new HashSet<Lid>(lorvinoDescriptors.Select(x => x.Lid));
        }

        public static IStructuredLogEntry WithLorvinoIds(this IStructuredLogEntry logEntry, LorvinoDescriptor lorvinoDescriptor)
        {
            // A null descriptor passes null for both ids instead of throwing.
            return logEntry.WithLorvinoIds(lorvinoDescriptor?.Oid, lorvinoDescriptor?.Lid);
        }

        /// <summary>
        /// Expects a non-null descriptor, since it reads its properties directly. For example,
        /// Private with ForceSynchronization false and CanEdit true logs type Local and rights
        /// Owner.
        /// </summary>
        public static IStructuredLogEntry WithDetailedLorvinoInfo(this IStructuredLogEntry logEntry, LorvinoDescriptor lorvinoDescriptor)
        {
            LorvinoTypeLogFieldValues lorvinoTypeLogFieldValue = lorvinoDescriptor.IsLocal() ? LorvinoTypeLogFieldValues.Local : LorvinoTypeLogFieldValues.Online;
            UserRightsLogFieldValues lorvinoAccessLogFieldValue = lorvinoDescriptor.CanEdit ? UserRightsLogFieldValues.Owner : UserRightsLogFieldValues.Viewer;

            logEntry = logEntry.AddField("lorvino_type", lorvinoTypeLogFieldValue);
            logEntry = logEntry.AddField("lorvino_privacy", lorvinoDescriptor.PrivacyLevel);
            logEntry = logEntry.AddField("user_rights", lorvinoAccessLogFieldValue);
            logEntry = logEntry.AddOwnershipInfo(lorvinoDescriptor.OwnerId);

            return logEntry;
        }

        /// <summary>
        /// Immutable snapshot of the fields MakeLocal changes.
        /// </summary>
        public class MakeLocalBackup
        {
            public MakeLocalBackup(bool? isDownloadable, bool isForceSynchronization, DesktopPrivacyLevel privacyLevel)
            {
                this.IsDownloadable = isDownloadable;
                this.IsForceSynchronization = isForceSynchronization;
                this.PrivacyLevel = privacyLevel;
            }

            public bool? IsDownloadable { get; }

            public bool IsForceSynchronization { get; }

            public DesktopPrivacyLevel PrivacyLevel { get; }
        }
    }
}
