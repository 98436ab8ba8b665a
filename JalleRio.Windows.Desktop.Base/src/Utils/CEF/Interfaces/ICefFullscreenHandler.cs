/*
 * Declares a handler that is told, as a bool, whether CEF content is full screen.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface ICefFullscreenHandler
    {
        void HandleFullscreen(bool fullscreen);
    }
}
