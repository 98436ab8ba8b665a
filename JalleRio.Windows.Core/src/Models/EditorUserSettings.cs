using System.Collections.Generic;

namespace JalleRio.Windows.Core.Models
{
    /// <summary>
    /// The editor's user settings as stored in the settings file and on the server: named flags.
    /// </summary>
    public class EditorUserSettings
    {
        public Dictionary<string, bool> BoolSettings { get; set; }
    }
}
