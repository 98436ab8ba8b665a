/*
 * Action a sync performs, with explicit values 0 to 4. Download, Upload and Conflict carry log
 * action and object values, while None and Create carry none.
 */
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Models.Sync
{
    public enum SyncAction
    {
        None = 0,

        [LogInformation(ActionLogFieldValues.Download, ObjectLogFieldValues.Lorvino)]
        Download = 1,

        [LogInformation(ActionLogFieldValues.Upload, ObjectLogFieldValues.Lorvino)]
        Upload = 2,

        [LogInformation(ActionLogFieldValues.Conflict, ObjectLogFieldValues.Lorvino)]
        Conflict = 3,

        Create = 4,
    }
}
