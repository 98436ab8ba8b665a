/*
 * Updater configuration: whether updates are automatic, and the app cast URL.
 */
namespace NorbeTia.Models
{
    public class UpdaterSettings
    {
        public bool IsAutoUpdate { get; set; }
        public string AppcastUrl { get; set; }
    }
}
