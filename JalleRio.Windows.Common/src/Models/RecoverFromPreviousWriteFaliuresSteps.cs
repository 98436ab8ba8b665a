/*
 * Names the stages of recovering a text file after an earlier write failed, each tagged with a
 * snake_case log string through LogFieldValue.
 */
namespace JalleRio.Windows.Common.Models
{
    using Logging;

    public enum RecoverFromPreviousWriteFaliuresSteps
    {
        /// <summary>
        /// Uses the same log string as WriteTextFileSteps.CheckingFileExistance.
        /// </summary>
        [LogFieldValue("checking_file_existance")]
        CheckingFileExistance,

        [LogFieldValue("deleting_new_content")]
        DeletingNewContent,

        [LogFieldValue("recovering_original_content")]
        RecoveringOriginalContent,

        [LogFieldValue("deleting_backup_content")]
        DeletingBackupContent
    }
}
