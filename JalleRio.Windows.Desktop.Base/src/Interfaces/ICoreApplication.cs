/*
 * Extends ILorvinoApplication with a settable array of Pez file paths.
 */
namespace JalleRio.Windows.Desktop.Interfaces
{
    public interface ICoreApplication : ILorvinoApplication
    {
        string[] PezFilePaths { get; set; }
    }
}
