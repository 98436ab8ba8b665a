namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    /// <summary>
    /// The editor's font requests: normal fonts and the editor's own UI fonts.
    /// </summary>
    public interface IFontResourceLoader : IResourceHandler
    {
    }
}
