namespace JalleRio.Windows.Common.Models.Pdom
{
    /// <summary>
    ///     PDOM is a JSON wrapper around the XML. This class is a wrapper class for the JSON object
    ///     and includes all useful information we extracted from the XML.
    /// </summary>
    public class PdomObject
    {
        /// <summary>
        ///     Gets or sets of font file name in the XML.
        /// </summary>
        public string[] FontFileNames { get; set; }

        /// <summary>
        ///     Gets or sets the media assets of the presentation.
        /// </summary>
        public MediaAsset[] MediaAssets { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the pitch presentation has background sound.
        /// </summary>
        public bool HasBackgroundSound { get; set; }

        /// <summary>
        /// Whether the presentation contains voice-over audio, extracted from the XML alongside the
        /// background sound flag.
        /// </summary>
        public bool HasVoiceOver { get; set; }

        /// <summary>
        ///     Gets or sets the pitch file SHA that is provided by the pitch converter.
        /// </summary>
        /// <value>The pitch file SHA.</value>
        public string PitchContentHash { get; set; }
    }
}
