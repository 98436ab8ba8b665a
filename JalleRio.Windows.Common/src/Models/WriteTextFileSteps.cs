/*
 * Names the stages of writing a text file, each with a snake_case log string. The stages are
 * checking that the file exists, writing new or temporary content, moving the original to a
 * backup, moving the temp file over the original, and deleting the backup.
 */
namespace JalleRio.Windows.Common.Models
{
    using Logging;

    public enum WriteTextFileSteps
    {
        [LogFieldValue("checking_file_existance")]
        CheckingFileExistance,

        [LogFieldValue("writing_content_to_new_file")]
        WritingContentToNewFile,

        [LogFieldValue("move_original_file_to_backup_file")]
        MoveOriginalFileToBackupFile,

        [LogFieldValue("writing_content_to_temp_file")]
        WritingContentToTempFile,

        [LogFieldValue("move_temp_file_to_original_file")]
        MoveTempFileToOriginalFile,

        [LogFieldValue("delete_backup_file")]
        DeleteBackupFile,
    }
}
