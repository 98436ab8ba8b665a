using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    /// <summary>
    /// The resource paths under the user's storage folder, where downloaded fonts, styles and logos are kept.
    /// </summary>
    [InheritedExport]
    public interface ICachedResourceLocator : IResourceLocator
    {
    }
}
