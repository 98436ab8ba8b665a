/*
 * Names the steps of making a copy of a Lorvino. Each step carries a LogFieldValue attribute that
 * gives the text used for that step in log fields.
 */
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public enum MakeACopySteps
    {
        /// <summary>
        /// The members have no explicit numbers, so their values follow declaration order from
        /// zero. The logged text comes from the attribute, not from the member name.
        /// </summary>
        [LogFieldValue("check_lorvino_descriptor_exists_in_store")]
        CheckLorvinoDescriptorExistsInStore,

        [LogFieldValue("create_new_descriptor")]
        CreateNewLorvinoDescriptor,

        [LogFieldValue("copy_files_to_temp")]
        CopyFilesToTempFolder,

        [LogFieldValue("keep_latest_thumbnail")]
        KeepLatestThumbnailImage,

        [LogFieldValue("rename_lorvino_xml")]
        RenameLorvinoXml,

        [LogFieldValue("add_descriptor_to_store")]
        AddLorvinoDescriptorToStore,

        [LogFieldValue("move_files_from_temp_to_store")]
        MoveFilesFromTempToUserFolder,
    }
}
