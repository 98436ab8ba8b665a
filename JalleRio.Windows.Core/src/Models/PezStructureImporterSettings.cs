/*
 * Mutable options passed to FinalizeImport; all three flags default to false.
 */
namespace JalleRio.Windows.Core.Models
{
    public class PezStructureImporterSettings
    {
        public bool AsNew { get; set; }
        public bool CheckForMissingFonts { get; set; }
        public bool IgnoreMissingMedia { get; set; }
    }
}
