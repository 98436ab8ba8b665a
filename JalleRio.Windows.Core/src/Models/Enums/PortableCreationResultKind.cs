/*
 * Outcome of creating a portable export; Canceled is value 0, so an unset result reads as
 * Canceled, not Success.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum PortableCreationResultKind
    {
        Canceled,

        Success,

        Error,

        AccessDenied,

        NoAvailableSpace,

        AssetNotFoundInRepo,

        SfxCreationFailed,

        UnkownAssetKind,

        ConvertXmlFailed,

        ParseXmlFailed,

        IoError,

        AddFilesToArchiveFailed,
    }
}
