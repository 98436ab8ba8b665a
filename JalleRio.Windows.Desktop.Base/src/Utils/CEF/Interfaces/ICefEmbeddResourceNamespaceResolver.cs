/*
 * Declares a single Resolve operation on a path, with no result.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface ICefEmbeddResourceNamespaceResolver
    {
        void Resolve(string path);
    }
}
