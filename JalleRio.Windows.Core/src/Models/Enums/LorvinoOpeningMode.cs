/*
 * Modes for opening a lorvino. Each EnumMember value is the string a data-contract serializer
 * writes for that member, such as "remote-present" for RemotePresent.
 */
using System.Runtime.Serialization;
using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Core.Models.Enums
{
    public enum LorvinoOpeningMode
    {
        [EnumMember(Value = "default")]
        Default,

        [EnumMember(Value = "present")]
        Present,

        [EnumMember(Value = "remote-present")]
        RemotePresent,

        [EnumMember(Value = "join")]
        Join,

        [EnumMember(Value = "create")]
        Create,

        [EnumMember(Value = "presenter-view")]
        PresenterView,

        [EnumMember(Value = "pdf-export")]
        PdfExport,

        /// <summary>
        /// Preview serializes as "preview-mode", so its text does not simply follow the member
        /// name.
        /// </summary>
        [EnumMember(Value = "preview-mode")]
        Preview,

        [EnumMember(Value = "live-lorvino")]
        LiveLorvino,

        [EnumMember(Value = "mobile-clicker")]
        MobileClicker,

        [EnumMember(Value = "present-from-keycard")]
        PresentFromKeycard
    }
}
