namespace JalleRio.Windows.Desktop.Utils.Update
{
    /// <summary>
    /// What a check for updates found: whether a newer version exists, and whether it is already
    /// downloaded from an earlier session.
    /// </summary>
    public class CheckForUpdateResult
    {
        public bool IsUpdateAvailable { get; set; }

        public bool IsUpdateDownloaded { get; set; }
    }
}
