/*
 * DialogResult plus an IsDisplayingOldLorvino choice flag.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    public class OldLorvinoOfflineEditorDialogResult : DialogResult
    {
        public bool IsDisplayingOldLorvino { get; set; }
    }
}
