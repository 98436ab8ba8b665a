/*
 * Keeps in memory the signed-in user's account, the values of two session cookies, the last sync
 * and token-refresh times, the selected culture and a startup flag. These are backed by a secure
 * preferences store, and terms-of-use acceptance is kept per user in the registry. Initialize
 * reads everything from the store and assigns UserAccount and SessionData through their setters,
 * so subscribed observers receive the loaded values; it then emits true on PreferencesLoaded.
 * SaveUserPreferences writes the in-memory state back through StoreSecure and Remove calls and
 * ends with one Save. Most read and write steps are virtual, so a subclass can override each one
 * separately.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Subjects;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;

#endregion

namespace JalleRio.Windows.Core.Utils.Preferences
{
    /// <summary>
    /// Base store for user preferences, loaded by Initialize and written back by
    /// SaveUserPreferences; the effective licence is the one of this product (Core), which
    /// subclasses may choose otherwise through GetEffectiveLicenseInformation.
    /// </summary>
    public class PreferencesDataStorage : IPreferencesDataStorage, IObservable<SessionData>, IObservable<UserAccount>
    {
        private readonly IPreferencesStorage preferencesStorage;
        private readonly IRegistryStorage registryStorage;
        private UserAccount userAccount;
        private SessionData sessionData;
        /// <summary>
        /// Refreshed only when a non-null account is assigned; assigning null leaves the previous
        /// value in place.
        /// </summary>
        private bool termsOfUseAccepted;
        /// <summary>
        /// Starts as a BehaviorSubject holding false, so a subscriber gets the current load state
        /// at once and then true when Initialize finishes.
        /// </summary>
        private readonly ISubject<bool> preferencesLoaded;

        /// <summary>
        /// Filled by the two Subscribe overloads; the SessionData and UserAccount setters pass
        /// every new value to these lists, null included.
        /// </summary>
        private readonly List<IObserver<SessionData>> sessionDataObservers;
        private readonly List<IObserver<UserAccount>> userAccountObservers;

        public PreferencesDataStorage(IPreferencesStorage preferencesStorage, IRegistryStorage registryStorage)
        {
            this.preferencesStorage = preferencesStorage;
            this.registryStorage = registryStorage;
            preferencesLoaded = new BehaviorSubject<bool>(false);
            sessionDataObservers = new List<IObserver<SessionData>>();
            userAccountObservers = new List<IObserver<UserAccount>>();
        }

        public UserAccount UserAccount
        {
            get { return userAccount; }
            set
            {
                userAccount = value;
                if (userAccount != null)
                {
                    // Keyed by the value of the user id; UserId?.Value passes null when the
                    // account has no id.
                    termsOfUseAccepted =
                        registryStorage.TryReadPerUserBoolValue(RegistryBoolStorageKeys.IsTermsOfUseAccepted, value.UserId?.Value);
                }
                
                // Observers run after the field and the terms flag are updated, so a handler that
                // reads IsTermsOfUseAccepted sees the flag for the new user.
                userAccountObservers.CallOnNexts(value);
            }
        }

        public string UserAccountJson { get; set; }

        public SessionData SessionData
        {
            get { return sessionData; }
            set
            {
                sessionData = value;
                sessionDataObservers.CallOnNexts(value);
            }
        }

        public CultureInfo SelectedCulture { get; set; }

        public string DeviceId { get; private set; }

        public DateTime? LastSuccessfulSyncUtcTime { get; set; }

        /// <summary>
        /// Not nullable: DateTime.MinValue stands for "no stored refresh time", both after a read
        /// and after Clear.
        /// </summary>
        public DateTime LastSuccessfulAuthTokenRefreshUtcTime { get; set; }

        public IObservable<bool> PreferencesLoaded
        {
            get { return preferencesLoaded; }
        }

        public bool IsUpdatingResourcesAtStartup { get; set; }

        public bool IsUploadBlocked => UserAccount.IsCoreUploadBlocked();

        public bool IsTermsOfUseAccepted
        {
            get { return termsOfUseAccepted; }
        }

        public virtual void Initialize()
        {
            // Defaults to true when no value is stored.
            IsUpdatingResourcesAtStartup = preferencesStorage.GetSecureValue(PreferencesStorageKeys.IsUpdatingResourcesAtStartup, true);
            UserAccountJson = preferencesStorage.GetSecureValue(PreferencesStorageKeys.UserAccountJson);
            // Assigned through the property so that the registry terms flag is read and account
            // observers are notified.
            UserAccount = InitializeUserAccount();
            SessionData = ReadSessionData();
            ReadLastSuccessfulSyncTime();
            ReadLastSuccessfulAuthTokenRefreshTime();
            ReadSelectedCulture();

            // Signalled last, so anything waiting on PreferencesLoaded finds every property
            // already filled.
            preferencesLoaded.OnNext(true);
        }

        /// <summary>
        /// Returns null when no user id is stored or it is only whitespace; the licence that
        /// SaveUserAccount stored comes back as the effective one, with its organisation.
        /// </summary>
        public virtual UserAccount InitializeUserAccount()
        {
            var userId = preferencesStorage.GetSecureValue(PreferencesStorageKeys.UserId);
            if (!string.IsNullOrWhiteSpace(userId))
            {
                // With no stored licence flags the account is still built, but with a null
                // licence; IsUserAccountValid then rejects it, and the next SaveUserAccount
                // removes all the account keys.
                var licenseInformation = ReadLicenseInformation();
                SetOrganizationId(licenseInformation);
                return new UserAccount
                {
                    EffectiveLicenseInformation = licenseInformation,
                    UserId = UserId.Create(userId),
                    UserName = preferencesStorage.GetSecureValue(PreferencesStorageKeys.UserName),
                    Email = preferencesStorage.GetSecureValue(PreferencesStorageKeys.Email),
                    FirstName = preferencesStorage.GetSecureValue(PreferencesStorageKeys.FirstName),
                    LastName = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LastName),
                    IsAutoRenewal = preferencesStorage.GetSecureValue(PreferencesStorageKeys.IsAutoRenewal, false)
                };
            }

            return null;
        }

        /// <summary>
        /// Writes acceptance to the registry only for a valid account. The cached field is not
        /// updated here, so IsTermsOfUseAccepted changes only when UserAccount is next assigned.
        /// </summary>
        public void TermsOfUseDialogDismissed()
        {
            if (IsUserAccountValid())
            {
                registryStorage.TryWriteUserBoolValue(RegistryBoolStorageKeys.IsTermsOfUseAccepted, true, UserAccount.UserId.Value);
            }
        }

        public void Clear()
        {
            // Both assignments notify observers with null. The registry terms flag,
            // SelectedCulture and IsUpdatingResourcesAtStartup are left as they are.
            UserAccount = null;
            SessionData = null;
            LastSuccessfulSyncUtcTime = null;
            LastSuccessfulAuthTokenRefreshUtcTime = DateTime.MinValue;
            preferencesStorage.DeleteValues();
        }

        public virtual void SaveUserPreferences()
        {
            // Cookie values are written only when every field that IsSessionDataValid checks is
            // present. Otherwise the session keys stored earlier are left untouched, not removed.
            if (IsSessionDataValid())
            {
                SaveAuthSessionIdCookieValues();
                SaveLorvinoAuthCookieValues();
            }

            SaveUserAccount();

            preferencesStorage.StoreSecure(PreferencesStorageKeys.IsUpdatingResourcesAtStartup, IsUpdatingResourcesAtStartup, false);

            SaveLastSuccessfulSync();
            SaveLastSuccessfulAuthTokenRefreshTime();

            SaveSelectedCulture();

            // Called once, after all the StoreSecure and Remove calls above.
            preferencesStorage.Save();
        }

        /// <summary>
        /// Writes every field that InitializeUserAccount and ReadLicenseInformation read back for a
        /// valid account, and removes them all for an invalid or null one.
        /// </summary>
        public virtual void SaveUserAccount()
        {
            if (IsUserAccountValid())
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.UserId, UserAccount.UserId.Value, false);
                preferencesStorage.StoreSecure(PreferencesStorageKeys.UserName, UserAccount.UserName, false);
                preferencesStorage.StoreSecure(PreferencesStorageKeys.FirstName, UserAccount.FirstName, false);
                preferencesStorage.StoreSecure(PreferencesStorageKeys.LastName, UserAccount.LastName, false);
                preferencesStorage.StoreSecure(PreferencesStorageKeys.Email, UserAccount.Email, false);
                preferencesStorage.StoreSecure(PreferencesStorageKeys.IsAutoRenewal, UserAccount.IsAutoRenewal, false);
                // IsEnabled is the key ReadLicenseInformation checks first; storing it is what
                // lets the licence be read again on the next Initialize.
                preferencesStorage.StoreSecure(PreferencesStorageKeys.IsEnabled, UserAccount.EffectiveLicenseInformation.IsEnabled, false);
                preferencesStorage.StoreSecure(PreferencesStorageKeys.IsExpired, UserAccount.EffectiveLicenseInformation.IsExpired, false);
                preferencesStorage.StoreSecure(PreferencesStorageKeys.IsTrial, UserAccount.EffectiveLicenseInformation.IsInTrial, false);
                preferencesStorage.StoreSecure(PreferencesStorageKeys.ValidUntil, UserAccount.EffectiveLicenseInformation.ValidUntil, false);

                // When the licence has no organisation, the stored id is removed, so
                // SetOrganizationId falls back to MemberOfOrganizations on load.
                if (UserAccount.EffectiveLicenseInformation.Organization?.Id != null)
                {
                    preferencesStorage.StoreSecure(PreferencesStorageKeys.OrganizationId,
                        UserAccount.EffectiveLicenseInformation.Organization.Id.Value,
                        false);
                }
                else
                {
                    preferencesStorage.Remove(PreferencesStorageKeys.OrganizationId, false);
                }
            }
            else
            {
                preferencesStorage.Remove(PreferencesStorageKeys.UserId, false);
                preferencesStorage.Remove(PreferencesStorageKeys.UserName, false);
                preferencesStorage.Remove(PreferencesStorageKeys.FirstName, false);
                preferencesStorage.Remove(PreferencesStorageKeys.LastName, false);
                preferencesStorage.Remove(PreferencesStorageKeys.Email, false);
                preferencesStorage.Remove(PreferencesStorageKeys.IsAutoRenewal, false);
                preferencesStorage.Remove(PreferencesStorageKeys.IsEnabled, false);
                preferencesStorage.Remove(PreferencesStorageKeys.IsExpired, false);
                preferencesStorage.Remove(PreferencesStorageKeys.IsTrial, false);
                preferencesStorage.Remove(PreferencesStorageKeys.ValidUntil, false);
                preferencesStorage.Remove(PreferencesStorageKeys.OrganizationId, false);
            }

            // Removed in both branches. After any save, the fallback in SetOrganizationId has
            // nothing to read, and only OrganizationId can supply an organisation.
            preferencesStorage.Remove(PreferencesStorageKeys.MemberOfOrganizations, false);
        }

        public virtual bool IsUserAccountValid()
        {
            // An account is valid only with a valid id, a non-empty email and a licence; an
            // account loaded without stored licence flags fails this check.
            return UserAccount != null && UserAccount.UserId.IsValid() && !string.IsNullOrEmpty(UserAccount.Email) &&
                   UserAccount.EffectiveLicenseInformation != null;
        }

        public virtual bool IsSessionDataValid()
        {
            // Each cookie needs a non-empty value and an expiry date; HttpOnly and Secure are
            // optional.
            return SessionData != null && !string.IsNullOrEmpty(SessionData.AuthSessionId) &&
                   SessionData.AuthSessionIdExpirationUtcDate != null
                   && !string.IsNullOrEmpty(SessionData.LorvinoAuth) && SessionData.LorvinoAuthExpirationUtcDate != null;
        }

        public virtual LicenseInformation GetEffectiveLicenseInformation(UserAccount userAccount)
        {
            // Returns the account's Core licence, or null for a null account.
            return userAccount?.Core;
        }

        public virtual LicenseInformation ReadLicenseInformation()
        {
            var shouldLicenseBeAvailableString = preferencesStorage.GetSecureValue(PreferencesStorageKeys.IsEnabled);
            // A missing IsEnabled key means no licence was saved: null is returned and the other
            // licence keys are not read.
            if (shouldLicenseBeAvailableString == null)
            {
                return null;
            }

            bool shouldLicenseBeAvailable;
            // A stored value that bool.TryParse rejects, such as "yes", also yields null, which
            // makes the loaded account invalid.
            if (bool.TryParse(shouldLicenseBeAvailableString, out shouldLicenseBeAvailable))
            {
                return new LicenseInformation
                {
                    IsEnabled = shouldLicenseBeAvailable,
                    ValidUntil = preferencesStorage.GetSecureValue(PreferencesStorageKeys.ValidUntil),
                    IsInTrial = preferencesStorage.GetSecureValue(PreferencesStorageKeys.IsTrial, false),
                    IsExpired = preferencesStorage.GetSecureValue(PreferencesStorageKeys.IsExpired, false),
                    // The stored enabled flag is the one that replaced the Core-create feature key.
                    Features = new Features { IsCoreCreate = shouldLicenseBeAvailable }
                };
            }

            return null;
        }

        public virtual void SetOrganizationId(LicenseInformation licenseInfo)
        {
            if (licenseInfo == null)
            {
                return;
            }

            OrganizationId organizationId;
            int organizationIdInt;
            // A parseable OrganizationId wins: a stored "42" gives OrganizationId 42, and
            // MemberOfOrganizations is not read.
            if (int.TryParse(preferencesStorage.GetSecureValue(PreferencesStorageKeys.OrganizationId), out organizationIdInt))
            {
                organizationId = OrganizationId.Create(organizationIdInt);
            }
            else
            {
                // Otherwise the first id in the stored MemberOfOrganizations list is used, or null
                // when the list yields none.
                organizationId =
                    preferencesStorage.GetSecureValue(PreferencesStorageKeys.MemberOfOrganizations)
                        .IntArrayFromString()
                        .Select(x => new OrganizationId(x))
                        .FirstOrDefault();
            }

            // A null id clears any organisation on the licence instead of leaving an Organization
            // with no id.
            licenseInfo.Organization = organizationId == null ? null : new Organization
            {
                Id = organizationId
            };
        }

        public virtual void ReadLastSuccessfulSyncTime()
        {
            var lastSuccessfulSyncTimeString = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LastSuccessfulSyncUtcTime);
            // A missing or empty value leaves LastSuccessfulSyncUtcTime as it was, which is null
            // on a new instance.
            if (string.IsNullOrEmpty(lastSuccessfulSyncTimeString))
            {
                return;
            }

            LastSuccessfulSyncUtcTime = lastSuccessfulSyncTimeString.ToRoundTripCultureInvariantDateTime();
        }

        public virtual void ReadLastSuccessfulAuthTokenRefreshTime()
        {
            var lastSuccessfulAuthTokenRefreshTimeString =
                preferencesStorage.GetSecureValue(PreferencesStorageKeys.LastSuccessfulAuthTokenRefresh);

            // Unlike the sync time, a missing value is turned into DateTime.MinValue, overwriting
            // any earlier in-memory value.
            LastSuccessfulAuthTokenRefreshUtcTime = string.IsNullOrEmpty(lastSuccessfulAuthTokenRefreshTimeString)
                ? DateTime.MinValue
                : lastSuccessfulAuthTokenRefreshTimeString.ToRoundTripCultureInvariantDateTime();
        }

        public virtual void ReadSelectedCulture()
        {
            var culture = preferencesStorage.GetSecureValue(PreferencesStorageKeys.SelectedCulture);
            // SaveSelectedCulture writes an empty string when no culture is set; that case is
            // skipped here and SelectedCulture stays unchanged.
            if (string.IsNullOrEmpty(culture))
            {
                return;
            }

            // Throws CultureNotFoundException for a name the system does not recognise.
            SelectedCulture = new CultureInfo(culture);
        }

        public virtual SessionData ReadSessionData()
        {
            // A SessionData is always returned, even when nothing is stored; IsSessionDataValid
            // later decides whether it is usable.
            var sessionDataFromDisk = new SessionData(preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionId),
                preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuth));

            ReadAuthSessionIdCookieValues(sessionDataFromDisk);
            ReadLorvinoAuthCookieValues(sessionDataFromDisk);

            return sessionDataFromDisk;
        }

        /// <summary>
        /// The domain is assigned as stored, even when null. Expiry, HttpOnly and Secure are set
        /// only when present and parseable; otherwise they keep their current values.
        /// </summary>
        public virtual void ReadLorvinoAuthCookieValues(SessionData sessionDataFromDisk)
        {
            var expirationDateString = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuthExpirationUtcDate);
            if (!string.IsNullOrEmpty(expirationDateString))
            {
                sessionDataFromDisk.LorvinoAuthExpirationUtcDate = expirationDateString.ToRoundTripCultureInvariantDateTime();
            }

            sessionDataFromDisk.LorvinoAuthDomain = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuthDomain);

            var httpOnlyString = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuthHttpOnly);
            bool httpOnly;
            if (!string.IsNullOrEmpty(httpOnlyString) && bool.TryParse(httpOnlyString, out httpOnly))
            {
                sessionDataFromDisk.LorvinoAuthHttpOnly = httpOnly;
            }

            var secureString = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuthSecure);
            bool secure;
            if (!string.IsNullOrEmpty(secureString) && bool.TryParse(secureString, out secure))
            {
                sessionDataFromDisk.LorvinoAuthSecure = secure;
            }
        }

        /// <summary>
        /// Same pattern as ReadLorvinoAuthCookieValues, applied to the session-id cookie keys.
        /// </summary>
        public virtual void ReadAuthSessionIdCookieValues(SessionData sessionDataFromDisk)
        {
            var expirationDateString = preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionIdExpirationUtcDate);
            if (!string.IsNullOrEmpty(expirationDateString))
            {
                sessionDataFromDisk.AuthSessionIdExpirationUtcDate = expirationDateString.ToRoundTripCultureInvariantDateTime();
            }

            sessionDataFromDisk.AuthSessionIdDomain = preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionIdDomain);

            var httpOnlyString = preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionIdHttpOnly);
            bool httpOnly;
            if (!string.IsNullOrEmpty(httpOnlyString) && bool.TryParse(httpOnlyString, out httpOnly))
            {
                sessionDataFromDisk.AuthSessionIdHttpOnly = httpOnly;
            }

            var secureString = preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionIdSecure);
            bool secure;
            if (!string.IsNullOrEmpty(secureString) && bool.TryParse(secureString, out secure))
            {
                sessionDataFromDisk.AuthSessionIdSecure = secure;
            }
        }

        /// <summary>
        /// Runs only after IsSessionDataValid has passed, so SessionData is not null here. The
        /// value and domain are always written; optional parts left unset are skipped rather than
        /// removed, so a value stored earlier for that key survives and is read back next time.
        /// </summary>
        public virtual void SaveAuthSessionIdCookieValues()
        {
            preferencesStorage.StoreSecure(PreferencesStorageKeys.AuthSessionId, SessionData.AuthSessionId, false);
            preferencesStorage.StoreSecure(PreferencesStorageKeys.AuthSessionIdDomain, SessionData.AuthSessionIdDomain, false);

            var expirationString = GetNullableDateTimeString(SessionData.AuthSessionIdExpirationUtcDate);
            if (!string.IsNullOrEmpty(expirationString))
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.AuthSessionIdExpirationUtcDate, expirationString, false);
            }

            var httpOnlyString = GetNullableBooleanString(SessionData.AuthSessionIdHttpOnly);
            if (!string.IsNullOrEmpty(httpOnlyString))
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.AuthSessionIdHttpOnly, httpOnlyString, false);
            }

            var secureString = GetNullableBooleanString(SessionData.AuthSessionIdSecure);
            if (!string.IsNullOrEmpty(secureString))
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.AuthSessionIdSecure, secureString, false);
            }
        }

        /// <summary>
        /// Same pattern as SaveAuthSessionIdCookieValues, applied to the other cookie's keys.
        /// </summary>
        public virtual void SaveLorvinoAuthCookieValues()
        {
            preferencesStorage.StoreSecure(PreferencesStorageKeys.LorvinoAuth, SessionData.LorvinoAuth, false);
            preferencesStorage.StoreSecure(PreferencesStorageKeys.LorvinoAuthDomain, SessionData.LorvinoAuthDomain, false);

            var expirationString = GetNullableDateTimeString(SessionData.LorvinoAuthExpirationUtcDate);
            if (!string.IsNullOrEmpty(expirationString))
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.LorvinoAuthExpirationUtcDate, expirationString, false);
            }

            var httpOnlyString = GetNullableBooleanString(SessionData.LorvinoAuthHttpOnly);
            if (!string.IsNullOrEmpty(httpOnlyString))
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.LorvinoAuthHttpOnly, httpOnlyString, false);
            }

            var secureString = GetNullableBooleanString(SessionData.LorvinoAuthSecure);
            if (!string.IsNullOrEmpty(secureString))
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.LorvinoAuthSecure, secureString, false);
            }
        }

        public virtual void SaveLastSuccessfulSync()
        {
            // A null sync time writes nothing, so the previously stored time is kept until
            // DeleteValues clears the store.
            var lastSuccessfulSyncTimeString = GetNullableDateTimeString(LastSuccessfulSyncUtcTime);
            if (!string.IsNullOrEmpty(lastSuccessfulSyncTimeString))
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.LastSuccessfulSyncUtcTime, lastSuccessfulSyncTimeString, false);
            }
        }

        public virtual void SaveLastSuccessfulAuthTokenRefreshTime()
        {
            // The non-nullable time is always formatted. After Clear it is DateTime.MinValue, so
            // its round-trip string is stored and the next read gives DateTime.MinValue again.
            var lastSuccessfulAuthTokenRefreshTimeString = LastSuccessfulAuthTokenRefreshUtcTime.ToCultureInvariantRoundTripFormattedString();
            if (!string.IsNullOrEmpty(lastSuccessfulAuthTokenRefreshTimeString))
            {
                preferencesStorage.StoreSecure(PreferencesStorageKeys.LastSuccessfulAuthTokenRefresh,
                    lastSuccessfulAuthTokenRefreshTimeString,
                    false);
            }
        }

        public virtual void SaveSelectedCulture()
        {
            // Stores an empty string when no culture is set, which ReadSelectedCulture treats as
            // unset.
            preferencesStorage.StoreSecure(PreferencesStorageKeys.SelectedCulture, SelectedCulture?.Name ?? "", false);
        }

        /// <summary>
        /// Callers use the empty string returned for null as the signal to skip storing the value.
        /// </summary>
        private string GetNullableDateTimeString(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return string.Empty;
            }

            return dateTime.Value.ToCultureInvariantRoundTripFormattedString();
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", both of which bool.TryParse in the read methods
        /// accepts.
        /// </summary>
        private string GetNullableBooleanString(bool? boolean)
        {
            if (!boolean.HasValue)
            {
                return string.Empty;
            }

            return boolean.Value.ToString();
        }

        /// <summary>
        /// The list never sees the current value, so a new subscriber receives only values assigned
        /// after it subscribes.
        /// </summary>
        public IDisposable Subscribe(IObserver<SessionData> observer)
        {
            return sessionDataObservers.SubscribeObserver(observer);
        }

        public IDisposable Subscribe(IObserver<UserAccount> observer)
        {
            return userAccountObservers.SubscribeObserver(observer);
        }
    }
}
