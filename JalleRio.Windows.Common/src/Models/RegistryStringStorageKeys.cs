/*
 * Keys for string values meant for the registry. Each EnumMember value repeats the member name, so
 * renaming a member alone leaves its serialized key unchanged.
 */
namespace JalleRio.Windows.Common.Models
{
    using System.Runtime.Serialization;

    public enum RegistryStringStorageKeys
    {
        [EnumMember(Value = "UserStorageRootFolder")]
        UserStorageRootFolder,

        [EnumMember(Value = "UpdateUrl")]
        UpdateUrl,

        [EnumMember(Value = "ReleaseNotesUrl")]
        ReleaseNotesUrl,
    }
}
