/*
 * Dialog result that carries the conflict resolution strategy the user selected.
 */
using JalleRio.Windows.Core.Models.Dialog;

namespace NorbeTia.Models.Dialog
{
    public class CoreConflictResolutionResult : DialogResult
    {
        public CoreConflictResolutionStrategy SelectedStrategy { get; set; }
    }
}
