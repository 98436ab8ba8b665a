namespace JalleRio.Windows.Desktop.Utils.CEF.Models
{
    /// <summary>
    /// (Bit flag)
    /// Describes the state of CefRequest handling.
    /// </summary>
    public enum RequestProcessStatus
    {
        /// <summary>
        /// CefRequest is processing (reading).
        /// </summary>
        Processing = 1,

        /// <summary>
        /// CefRequest is fully processed.
        /// </summary>
        Processed = 2,

        /// <summary>
        /// CefRequest's response data was read.
        /// </summary>
        ResponseRead = 4,

        /// <summary>
        /// CefRequest's response header was read.
        /// </summary>
        ResponseHeaderRead = 8,
    };
}
