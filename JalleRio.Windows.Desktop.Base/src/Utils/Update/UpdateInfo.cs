namespace JalleRio.Windows.Desktop.Utils.Update
{
    /// <summary>
    /// Base of what an updater knows about an update; each updater's subclass adds its own details.
    /// </summary>
    public class UpdateInfo
    {
    }
}
