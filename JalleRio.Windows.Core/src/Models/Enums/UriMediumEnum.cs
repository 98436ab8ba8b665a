/*
 * Origins of a URI launch; EnumMember gives each member's serialized string, such as "menu_item"
 * for MenuItemMedium.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    using System.Runtime.Serialization;

    public enum UriMediumEnum
    {
        [EnumMember(Value = "settings_dialog")]
        SettingDialogMedium,

        [EnumMember(Value = "menu_item")]
        MenuItemMedium,

        [EnumMember(Value = "external_launcher_from_editor")]
        ExternalHelpLauncher
    }
}
