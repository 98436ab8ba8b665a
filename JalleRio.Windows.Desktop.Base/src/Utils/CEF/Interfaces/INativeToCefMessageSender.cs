namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    /// <summary>
    /// Sends messages from the browser process to the render process; the native-side processor
    /// holds one to answer what it receives.
    /// </summary>
    public interface INativeToCefMessageSender
    {
    }
}
