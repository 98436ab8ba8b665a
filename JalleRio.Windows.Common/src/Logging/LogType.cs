namespace JalleRio.Windows.Common.Logging
{
    /// <summary>
    /// Type of the log message, for determining the log target
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Free-form developer and debug output.
        /// </summary>
        Legacy = 0, // logging for information useful for developers, or for debugging/development purposes
        /// <summary>
        /// Analytics and support logs built from typed fields.
        /// </summary>
        Structured = 1, // logging information that can be used for statistical analytics and/or may be useful for support engineers
        /// <summary>
        /// Record of which terms or privacy policy versions and locale were shown.
        /// </summary>
        GlassBox = 2 // logging information about that Term Of Service or Privacy was shown with what Policy Versions and Locale
    }
}
