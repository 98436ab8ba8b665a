using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.Utils.Resources
{
    /// <summary>
    /// The resources shipped with the program, under its install folder; the cached locator holds
    /// the same tree under the user's storage folder.
    /// </summary>
    public interface IInstalledResourceLocator : IResourceLocator
    {
    }
}
