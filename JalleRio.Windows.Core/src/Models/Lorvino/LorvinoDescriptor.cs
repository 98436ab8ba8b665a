/*
 * Describes one lorvino's metadata and sync bookkeeping as a bindable, JSON-serializable object.
 * Each setter stores the value and raises PropertyChanged only when it differs from the current
 * one, using a comparison suited to the type, so assigning the same value again is silent. Change
 * events carry LorvinoDescriptorPropertyChangedEventArgs, whose flag tells listeners whether the
 * property belongs in the saved file; properties marked JsonIgnore are runtime-only and either
 * pass false or raise nothing. The local time setters also fill matching Utc properties through
 * FromBudapestTimeZoneToUtc whenever the local value changes.
 */
namespace JalleRio.Windows.Core.Models.Lorvino
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Common.Utils;
    using Newtonsoft.Json;
    using JalleRio.Windows.Common.Models;

    public class LorvinoDescriptor : INotifyPropertyChanged
    {
        private DesktopPrivacyLevel privacyLevel;

        private Oid oid;

        private bool? isDownloadable;

        private uint onlineVersion;

        private Lid lid;

        private DateTime lastModifiedAt;

        private uint? syncedVersion;

        private string hash;

        private string uploadedHash;

        private UserId ownerId;

        private bool canEdit;

        private bool canComment;

        private bool canDelete;

        private string title;

        private string description;

        private string thumbnailUrl;

        private bool isRenamed;

        private bool isDeleted;

        private bool isOnlineOnly;

        private bool copyright;

        private bool forceSynchronization;

        private string schemaVersion;

        private DateTime createdAt;

        private bool isTemplateChooserVisible;

        private bool isDownloaded;

        private DateTime? lastModifiedAtOnline;

        private int[] customColors;

        /// <summary>
        /// LorvinoState is kept out of the JSON. A descriptor built by deserialization therefore
        /// gets its fresh state from this constructor.
        /// </summary>
        public LorvinoDescriptor()
        {
            this.LorvinoState = new LorvinoState();
        }

        /// <summary>
        /// Compared with the type's != operator; Oid and OwnerId follow the same pattern.
        /// </summary>
        public Lid Lid
        {
            get
            {
                return this.lid;
            }

            set
            {
                if (this.lid != value)
                {
                    this.lid = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public Oid Oid
        {
            get
            {
                return this.oid;
            }

            set
            {
                if (this.oid != value)
                {
                    this.oid = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Three-valued: null is a separate state from false, so moving between null and false
        /// counts as a change and notifies.
        /// </summary>
        public bool? IsDownloadable
        {
            get
            {
                return this.isDownloadable;
            }

            set
            {
                if (this.isDownloadable != value)
                {
                    this.isDownloadable = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Only moves upward: with 5 stored, setting 3 or 5 is ignored and raises nothing, while
        /// setting 7 stores 7 and notifies.
        /// </summary>
        public uint OnlineVersion
        {
            get
            {
                return this.onlineVersion;
            }

            set
            {
                if (this.onlineVersion < value)
                {
                    this.onlineVersion = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Null and a number differ, so clearing it to null raises a change.
        /// </summary>
        public uint? SyncedVersion
        {
            get
            {
                return this.syncedVersion;
            }

            set
            {
                if (this.syncedVersion != value)
                {
                    this.syncedVersion = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public string Hash
        {
            get
            {
                return this.hash;
            }

            set
            {
                // Hashes compare without regard to case: with "AB12" stored, setting "ab12" is
                // ignored and the stored casing remains.
                if (!string.Equals(this.hash, value, StringComparison.OrdinalIgnoreCase))
                {
                    this.hash = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same case-insensitive rule as Hash.
        /// </summary>
        public string UploadedHash
        {
            get
            {
                return this.uploadedHash;
            }

            set
            {
                if (!string.Equals(this.uploadedHash, value, StringComparison.OrdinalIgnoreCase))
                {
                    this.uploadedHash = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public DateTime CreatedAt
        {
            get
            {
                return this.createdAt;
            }

            set
            {
                if (this.createdAt != value)
                {
                    this.createdAt = value;
                    // CreatedAtUtc is refreshed here only when the local value actually changes;
                    // setting the same time again leaves it untouched.
                    this.CreatedAtUtc = value.FromBudapestTimeZoneToUtc();
                    this.OnPropertyChanged();
                }
            }
        }

        public DateTime LastModifiedAt
        {
            get
            {
                return this.lastModifiedAt;
            }

            set
            {
                if (this.lastModifiedAt != value)
                {
                    this.lastModifiedAt = value;
                    // LastModifiedAtUtc has a private setter, so this is the one path that updates
                    // it.
                    this.LastModifiedAtUtc = value.FromBudapestTimeZoneToUtc();
                    this.OnPropertyChanged();
                }
            }
        }

        public UserId OwnerId
        {
            get
            {
                return this.ownerId;
            }

            set
            {
                if (this.ownerId != value)
                {
                    this.ownerId = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// CanEdit, CanComment and CanDelete are plain flags stored and notified like the others;
        /// WithDetailedLorvinoInfo reads CanEdit to log Owner or Viewer.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                return this.canEdit;
            }

            set
            {
                if (this.canEdit != value)
                {
                    this.canEdit = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public bool CanComment
        {
            get
            {
                return this.canComment;
            }

            set
            {
                if (this.canComment != value)
                {
                    this.canComment = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public bool CanDelete
        {
            get
            {
                return this.canDelete;
            }

            set
            {
                if (this.canDelete != value)
                {
                    this.canDelete = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                // Titles compare under the current culture, so two titles that culture's rules
                // treat as equal cause no change.
                if (!string.Equals(this.title, value, StringComparison.CurrentCulture))
                {
                    this.title = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                // Same culture-sensitive comparison as Title.
                if (!string.Equals(this.description, value, StringComparison.CurrentCulture))
                {
                    this.description = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Private is the value IsLocal and IsCurrentlyLocal test for; MakeLocal sets it.
        /// </summary>
        public DesktopPrivacyLevel PrivacyLevel
        {
            get
            {
                return this.privacyLevel;
            }

            set
            {
                if (this.privacyLevel != value)
                {
                    this.privacyLevel = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public string ThumbnailUrl
        {
            get
            {
                return this.thumbnailUrl;
            }

            set
            {
                // Plain string.Equals is ordinal and case-sensitive, unlike the comparisons used
                // for Hash and Title.
                if (!string.Equals(this.thumbnailUrl, value))
                {
                    this.thumbnailUrl = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public bool IsRenamed
        {
            get
            {
                return this.isRenamed;
            }

            set
            {
                if (this.isRenamed != value)
                {
                    this.isRenamed = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public bool IsDeleted
        {
            get
            {
                return this.isDeleted;
            }

            set
            {
                if (this.isDeleted != value)
                {
                    this.isDeleted = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public bool IsOnlineOnly
        {
            get
            {
                return this.isOnlineOnly;
            }

            set
            {
                if (this.isOnlineOnly != value)
                {
                    this.isOnlineOnly = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public bool Copyright
        {
            get
            {
                return this.copyright;
            }

            set
            {
                if (this.copyright != value)
                {
                    this.copyright = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// When true, IsLocal reports false even for a Private descriptor; MakeLocal clears it.
        /// </summary>
        public bool ForceSynchronization
        {
            get
            {
                return this.forceSynchronization;
            }

            set
            {
                if (this.forceSynchronization != value)
                {
                    this.forceSynchronization = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public string SchemaVersion
        {
            get
            {
                return this.schemaVersion;
            }

            set
            {
                // Compared ignoring case, like Hash.
                if (!string.Equals(this.schemaVersion, value, StringComparison.OrdinalIgnoreCase))
                {
                    this.schemaVersion = value;
                    this.OnPropertyChanged();
                }
            }
        }

        [JsonIgnore]
        public bool IsTemplateChooserVisible
        {
            get
            {
                return this.isTemplateChooserVisible;
            }

            set
            {
                if (this.isTemplateChooserVisible != value)
                {
                    this.isTemplateChooserVisible = value;
                    // Passes false, so listeners can tell this change is not part of the saved
                    // file.
                    this.OnPropertyChanged(false);
                }
            }
        }

        [JsonIgnore]
        public bool IsDownloaded
        {
            get
            {
                return this.isDownloaded;
            }

            set
            {
                if (this.isDownloaded != value)
                {
                    this.isDownloaded = value;
                    // As with IsTemplateChooserVisible, changes are raised with the not-persisted
                    // flag.
                    this.OnPropertyChanged(false);
                }
            }
        }

        /// <summary>
        /// Stores every assignment without an equality check and raises no PropertyChanged;
        /// LastModifiedAtOnlineUtc follows it, and a null value makes the Utc copy null too.
        /// </summary>
        [JsonIgnore]
        public DateTime? LastModifiedAtOnline
        {
            get
            {
                return this.lastModifiedAtOnline;
            }

            set
            {
                this.lastModifiedAtOnline = value;
                this.LastModifiedAtOnlineUtc = value?.FromBudapestTimeZoneToUtc();
            }
        }

        /// <summary>
        /// Has a public setter, so it can be assigned apart from CreatedAt; the CreatedAt setter
        /// overwrites it on each real change.
        /// </summary>
        [JsonIgnore]
        public DateTime CreatedAtUtc { get; set; }

        /// <summary>
        /// Written only by the LastModifiedAt setter.
        /// </summary>
        [JsonIgnore]
        public DateTime LastModifiedAtUtc { get; private set; }

        /// <summary>
        /// Written only by the LastModifiedAtOnline setter; null whenever that value is null.
        /// </summary>
        [JsonIgnore]
        public DateTime? LastModifiedAtOnlineUtc { get; private set; }

        /// <summary>
        /// Can be swapped for a new instance; subscribers holding streams from the old instance
        /// keep listening to that old one.
        /// </summary>
        [JsonIgnore]
        public LorvinoState LorvinoState { get; set; }

        [JsonIgnore]
        public bool IsLorvinoDescriptorDownloadedFromServer { get; set; }

        public int[] CustomColors
        {
            get
            {
                return this.customColors;
            }

            set
            {
                // Arrays compare by reference, so assigning a new array with the same numbers
                // still counts as a change, while editing the stored array's elements raises
                // nothing.
                if (this.customColors != value)
                {
                    this.customColors = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Joins Lid, Oid and PrivacyLevel with commas, using each value's own ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", this.Lid, this.Oid, this.PrivacyLevel);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so setters pass
        /// only the persistence flag, which defaults to true, meaning the change belongs in the
        /// saved file.
        /// </summary>
        protected virtual void OnPropertyChanged(bool isPersistedToFile = true, [CallerMemberName] string propertyName = null)
        {
            // With no subscribers the null-conditional call raises nothing.
            this.PropertyChanged?.Invoke(this, new LorvinoDescriptorPropertyChangedEventArgs(propertyName, isPersistedToFile));
        }
    }
}
