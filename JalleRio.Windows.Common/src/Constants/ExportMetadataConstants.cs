/*
 * Holds product and executable names plus the string keys used as export metadata. The names with
 * the .exe suffix are static readonly fields built from the bare name constants when the type
 * initializes, so editing a bare name also changes its suffixed form.
 */
namespace JalleRio.Windows.Common.Constants
{
    public static class ProductConstants
    {
        public const string LorvinoCoreAppName = "Lorvino Classic";

        public const string LorvinoCoreExeFileName = "Lorvino.Classic";

        public const string LorvinoPitchAppName = "JalleRio";

        public const string LorvinoPitchCompanyName = "Lorvino Inc";

        public const string LorvinoPitchExeFileName = "JalleRio";

        /// <summary>
        /// Evaluates to "Lorvino.Classic.exe".
        /// </summary>
        public static readonly string LorvinoCoreExeFileNameWithExtension = $"{LorvinoCoreExeFileName}{".exe"}";

        /// <summary>
        /// Evaluates to "JalleRio.exe".
        /// </summary>
        public static readonly string LorvinoPitchExeFileNameWithExtension = $"{LorvinoPitchExeFileName}{".exe"}";

    }

    public static class ExportMetadataConstants
    {
        public const string AllowMultipleExport = "AllowMultipleExport";
        /// <summary>
        /// The stored key is "OnlySingletonExport", not the member name, so any code reading this
        /// metadata must match that string.
        /// </summary>
        public const string OnlySingleton = "OnlySingletonExport";
    }
}
