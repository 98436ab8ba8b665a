/*
 * Keys for boolean values meant for the registry. EnumMember gives each key its serialized name,
 * which matches the member name, and DefaultBoolValue marks all three false.
 */
namespace JalleRio.Windows.Common.Models
{
    using System.Runtime.Serialization;

    public enum RegistryBoolStorageKeys
    {
        [EnumMember(Value = "IgnoreDeltaUpdates")]
        [DefaultBoolValue(false)]
        IgnoreDeltaUpdates,

        [EnumMember(Value = "IsTermsOfUseAccepted")]
        [DefaultBoolValue(false)]
        IsTermsOfUseAccepted,

        [EnumMember(Value = "AppUpdatedSilently")]
        [DefaultBoolValue(false)]
        AppUpdatedSilently
    }

}
