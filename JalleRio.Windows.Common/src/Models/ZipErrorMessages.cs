/*
 * Holds a constant message for a failure to add content to a zip file.
 */
namespace JalleRio.Windows.Common.Models
{
    public class ZipErrorMessages
    {
        public const string CannotAddContentToZipfile = "Cannot add content to zipfile.";
    }
}
