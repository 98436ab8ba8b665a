/*
 * Reads embedded resource files by relative path, either as text or as raw bytes.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IEmbeddedResourceManager
    {
        string ReadResourceFile(string relativePath);
        byte[] ReadBinaryResourceFile(string relativePath);
    }
}
