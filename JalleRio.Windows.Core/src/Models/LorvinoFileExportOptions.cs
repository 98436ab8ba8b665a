/*
 * Bundles a descriptor with an output file name for an export. The constructor passes fileName
 * through EnsureExtension with extension and stores that result as FileName.
 */
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Models
{
    public class LorvinoFileExportOptions
    {
        public LorvinoFileExportOptions(LorvinoDescriptor lorvinoDescriptor, string fileName, string extension)
        {
            FileName = fileName.EnsureExtension(extension);
            LorvinoDescriptor = lorvinoDescriptor;
        }

        public string FileName { get; }
        public LorvinoDescriptor LorvinoDescriptor { get; }
    }

}
