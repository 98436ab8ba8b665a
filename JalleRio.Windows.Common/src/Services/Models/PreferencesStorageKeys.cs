/*
 * Names the keys of the preference store, pairing each member with the string written through
 * [EnumMember], so code can use typed members while the stored key stays a fixed text such as
 * "user-id". The string often differs from the member name, so the attribute value, not the name,
 * is the key. Current keys come first. Obsolete keys sit in a closing region and each carries a
 * message naming its replacement member. Renaming a member is safe for the string, but changing an
 * attribute value changes the key.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using EnumMemberAttribute = System.Runtime.Serialization.EnumMemberAttribute;

namespace JalleRio.Windows.Common.Services.Models
{
    /// <summary>
    /// No member has an explicit number, so UserId is 0 and each later one counts up by one.
    /// Inserting or reordering members shifts the numeric value of every member after the change,
    /// though their EnumMember strings stay the same.
    /// </summary>
    public enum PreferencesStorageKeys
    {
        [EnumMember(Value = "user-id")]
        UserId,

        /// <summary>
        /// The session id and its expiration, domain, httponly and secure values are five separate
        /// keys, so each is stored and removed on its own through IPreferencesStorage.
        /// </summary>
        [EnumMember(Value = "auth-sessionid")]
        AuthSessionId,

        [EnumMember(Value = "auth-sessionid-expiration-utc-date")]
        AuthSessionIdExpirationUtcDate,

        [EnumMember(Value = "auth-sessionid-domain")]
        AuthSessionIdDomain,

        [EnumMember(Value = "auth-sessionid-httponly")]
        AuthSessionIdHttpOnly,

        [EnumMember(Value = "auth-sessionid-secure")]
        AuthSessionIdSecure,

        [EnumMember(Value = "email")]
        Email,

        [EnumMember(Value = "first-name")]
        FirstName,

        [EnumMember(Value = "last-name")]
        LastName,

        [EnumMember(Value = "license")]
        License,

        /// <summary>
        /// Follows the same five-key pattern as the session id above, under the "lorvino-auth"
        /// prefix.
        /// </summary>
        [EnumMember(Value = "lorvino-auth")]
        LorvinoAuth,

        [EnumMember(Value = "lorvino-auth-expiration-utc-date")]
        LorvinoAuthExpirationUtcDate,

        [EnumMember(Value = "lorvino-auth-domain")]
        LorvinoAuthDomain,

        [EnumMember(Value = "lorvino-auth-httponly")]
        LorvinoAuthHttpOnly,

        [EnumMember(Value = "lorvino-auth-secure")]
        LorvinoAuthSecure,

        [EnumMember(Value = "last-successful-sync-utc-time")]
        LastSuccessfulSyncUtcTime,

        [EnumMember(Value = "selected-culture")]
        SelectedCulture,

        /// <summary>
        /// The key is "trial-desktop", not a form of IsTrial, so searches by member name will not
        /// find the stored string.
        /// </summary>
        [EnumMember(Value = "trial-desktop")]
        IsTrial,

        [EnumMember(Value = "desktop-valid-until")]
        ValidUntil,

        [EnumMember(Value = "is-upload-blocked")]
        IsUploadBlocked,

        [EnumMember(Value = "update-resource-at-startup")]
        IsUpdatingResourcesAtStartup,

        [EnumMember(Value = "user-name")]
        UserName,

        [EnumMember(Value = "sidebar-opened")]
        IsSidebarOpened,

        [EnumMember(Value = "is-auto-renewal")]
        IsAutoRenewal,

        /// <summary>
        /// "enabled" and "expired" carry no prefix, so these keys must not be reused for any other
        /// meaning.
        /// </summary>
        [EnumMember(Value = "enabled")]
        IsEnabled,

        [EnumMember(Value = "expired")]
        IsExpired,

        [EnumMember(Value = "organization-id")]
        OrganizationId,

        [EnumMember(Value = "can-create-lorvino")]
        IsLorvinoCreationEnabled,

        [EnumMember(Value = "can-invite-for-comment")]
        IsCommentingEnabled,

        [EnumMember(Value = "live-lorvino-enabled")]
        IsLiveLorvinoEnabled,

        [EnumMember(Value = "multi-product-license")]
        IsMultiLicenseUser,

        [EnumMember(Value = "user-account-json")]
        UserAccountJson,

        [EnumMember(Value = "last-successful-auth-token-refresh")]
        LastSuccessfulAuthTokenRefresh,

        [EnumMember(Value = "swf-downloaded-for-templates")]
        IsSwfDownloadPerformedForTemplates,

        #region Legacy Values

        [Obsolete("Only for backward compatibility, use UserAccountJson")]
        [EnumMember(Value = "pitch-features")]
        PitchFeatures,

        [Obsolete("Only for backward compatibility, Bing is enabled for all desktop users")]
        [EnumMember(Value = "bing-enabled")]
        IsBingEnabled,

        [Obsolete("Only for backward compatibility, use IsEnabled")]
        [EnumMember(Value = "core-create")]
        CoreCreateFeature,

        [Obsolete("Only for backward compatibility, use IsEnabled")]
        [EnumMember(Value = "desktop")]
        CoreDesktop,

        [Obsolete("Only for backward compatibility, use IsEnabled")]
        [EnumMember(Value = "pitch-create")]
        IsPitchCreate,

        [Obsolete("Only for backward compatibility, use IsEnabled")]
        [EnumMember(Value = "pitch-enabled")]
        PitchEnabled,

        [Obsolete("Only for backward compatibility, use ValidUntil")]
        [EnumMember(Value = "pitch-desktop-valid-until")]
        PitchValidUntil,

        [Obsolete("Only for backward compatibility, use ValidUntil")]
        [EnumMember(Value = "pitch-desktop-license-valid-until")]
        PitchLicenseValidUntil,

        [Obsolete("Only for backward compatibility, use IsExpired")]
        [EnumMember(Value = "pitch-desktop-license-is-expired")]
        PitchIsExpired,

        [Obsolete("Only for backward compatibility, use IsTrial")]
        [EnumMember(Value = "pitch-desktop-license-is-in-trial")]
        PitchIsInTrial,

        [Obsolete("Only for backward compatibility, use OrganizationId")]
        [EnumMember(Value = "org-member")]
        MemberOfOrganizations

        #endregion
    }
}
