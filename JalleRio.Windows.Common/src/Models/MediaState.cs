namespace JalleRio.Windows.Common.Models
{
    /// <summary>
    /// None is the default value before any check has been made.
    /// </summary>
    public enum MediaState
    {
        None,

        NotExisting,

        Existing,

        /// <summary>
        /// Stored with the presentation but no longer referenced by it.
        /// </summary>
        Unused,

        /// <summary>
        /// Converted by the online conversion service after the upload.
        /// </summary>
        Converted
    }
}
