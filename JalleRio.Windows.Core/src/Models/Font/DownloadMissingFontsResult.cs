/*
 * Records the outcome of a missing-font download in three name sets. Each set is created empty in
 * the constructor, and each count is read live from its set, so a name added twice counts once.
 */
using System.Collections.Generic;

namespace JalleRio.Windows.Core.Models.Font
{
    public class DownloadMissingFontsResult
    {
        public DownloadMissingFontsResult()
        {
            MissingFontNames = new HashSet<string>();
            ExistingFontNames = new HashSet<string>();
            DownloadedFontNames = new HashSet<string>();
        }

        public HashSet<string> MissingFontNames { get; }
        public int NumberOfMissingFonts => this.MissingFontNames.Count;

        public HashSet<string> ExistingFontNames { get; }
        public int NumberOfExistingFonts => ExistingFontNames.Count;

        public HashSet<string> DownloadedFontNames { get; }
        public int NumberOfSuccessfullyDownloadedFonts => DownloadedFontNames.Count;

        /// <summary>
        /// Set by the caller and not derived from any of the counts.
        /// </summary>
        public bool IsSucceeded { get; set; }
    }
}
