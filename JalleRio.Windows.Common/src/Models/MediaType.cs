namespace JalleRio.Windows.Common.Models
{
    /// <summary>
    /// Four media kinds with no attribute strings; Image is the default.
    /// </summary>
    public enum MediaType
    {
        Image,
        Video,
        Audio,
        Logo
    }
}
