namespace JalleRio.Windows.Common.Interfaces
{
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using Services.Models;

    /// <summary>
    ///     Interface of preference data storage.
    /// </summary>
    [InheritedExport]
    public interface IPreferencesDataStorage : IObservable<SessionData>, IObservable<UserAccount>
    {
        /// <summary>
        ///     Gets or sets the user account.
        /// </summary>
        /// <value>The user account.</value>
        UserAccount UserAccount { get; set; }

        /// <summary>
        /// The user account in its serialized JSON form.
        /// </summary>
        string UserAccountJson { get; set; }

        /// <summary>
        ///     Gets or sets the session data.
        /// </summary>
        /// <value>The session data.</value>
        SessionData SessionData { get; set; }

        /// <summary>
        ///     Gets or sets the last successful synchronization time of <see cref="DateTime.UtcNow" />.
        /// </summary>
        /// <value>The last successful sync UTC time.</value>
        DateTime? LastSuccessfulSyncUtcTime { get; set; }

        /// <summary>
        /// Not nullable, unlike the last sync time, so the interface gives no way to mark it as
        /// never set.
        /// </summary>
        DateTime LastSuccessfulAuthTokenRefreshUtcTime { get; set; }

        /// <summary>
        ///     The device generated unique ID which will be kept even if the user is logged in with another account
        /// </summary>
        string DeviceId { get; }

        /// <summary>
        ///     Gets or sets the selected culture.
        /// </summary>
        /// <value>The selected culture.</value>
        CultureInfo SelectedCulture { get; set; }

        /// <summary>
        ///     Gets the observable indicator in case some states(<see cref="UserAccount" />,
        ///     <see cref="SelectedCulture" />, etc) of this storage are changed after constructor.
        ///     <see cref="Initialize" />.
        /// </summary>
        /// <value>The preferences loaded.</value>
        IObservable<bool> PreferencesLoaded { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether the resources are being updated at startup.
        ///     Default value: false.
        /// </summary>
        bool IsUpdatingResourcesAtStartup { get; set; }

        /// <summary>
        /// Read-only here; TermsOfUseDialogDismissed is the only member that records a change.
        /// </summary>
        bool IsTermsOfUseAccepted { get; }

        /// <summary>
        /// Whether the stored account's licence blocks uploading presentations.
        /// </summary>
        bool IsUploadBlocked { get; }

        /// <summary>
        ///     Initializes the underline data.
        /// </summary>
        /// <remarks>
        ///     Constructing instances of this interface shouldn't perform user data reading operations:
        ///     <list type="number">
        ///         <item>
        ///             <description>
        ///                 The <see cref="PreferencesDataStorage" /> should be hidden behind an interface. This is already
        ///                 the case.
        ///             </description>
        ///         </item>
        ///         <item>
        ///             <description>The interface should only describe behavior.</description>
        ///         </item>
        ///         <item>
        ///             <description>
        ///                 Constructing instances of this interface shouldn't perform user data reading operations.
        ///             </description>
        ///         </item>
        ///         <item>
        ///             <description>The initialization must be done separately.</description>
        ///         </item>
        ///         <item>
        ///             <description>
        ///                 This allows better abstracting of this interface. It's also an extra information for the IoC
        ///                 to decide which methods to call.
        ///             </description>
        ///         </item>
        ///     </list>
        /// </remarks>
        void Initialize();

        /// <summary>
        /// Resets the stored preferences. DeviceId is documented to survive a change of account.
        /// </summary>
        void Clear();

        void SaveUserPreferences();

        /// <summary>
        /// Works out the license information that applies to the given account.
        /// </summary>
        LicenseInformation GetEffectiveLicenseInformation(UserAccount userAccount);

        void TermsOfUseDialogDismissed();
    }
}
