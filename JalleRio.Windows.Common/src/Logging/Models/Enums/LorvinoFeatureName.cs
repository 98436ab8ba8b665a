/*
 * Enum of features a user can use on a lorvino. Each member carries, through LogObject, the
 * ObjectLogFieldValues value logged for it.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Common.Logging.Models.Enums
{
    public enum LorvinoFeatureName
    {
        //On local (MY PREZIS)
        [LogObject(ObjectLogFieldValues.Present)]
        Present,
        [LogObject(ObjectLogFieldValues.Delete)]
        Delete,
        [LogObject(ObjectLogFieldValues.Rename)]
        Rename,
        [LogObject(ObjectLogFieldValues.MakeACopy)]
        MakeACopy,
        [LogObject(ObjectLogFieldValues.PezExport)]
        PezExport,
        [LogObject(ObjectLogFieldValues.PortableExport)]
        PortableExport,
        [LogObject(ObjectLogFieldValues.AddToFolder)]
        AddToFolder,
        /// <summary>
        /// The member name Share maps to ObjectLogFieldValues.ShareDialog, not to a value with the
        /// same name.
        /// </summary>
        [LogObject(ObjectLogFieldValues.ShareDialog)]
        Share,

        //Synced lorvino
        [LogObject(ObjectLogFieldValues.MoveToSynced)]
        MoveToSynced,
        [LogObject(ObjectLogFieldValues.MoveToLocal)]
        MoveToLocal,

        //Privacy
        [LogObject(ObjectLogFieldValues.PrivacyPopup)]
        Privacy,
    }
}
