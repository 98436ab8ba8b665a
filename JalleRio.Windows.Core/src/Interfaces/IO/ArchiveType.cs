/*
 * Archive formats, where Zip has underlying value 0 and SevenZip has 1.
 */
namespace JalleRio.Windows.Core.Interfaces.IO
{
    public enum ArchiveType
    {
        Zip,
        SevenZip
    }
}
