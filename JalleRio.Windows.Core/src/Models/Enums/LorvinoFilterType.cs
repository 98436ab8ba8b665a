/*
 * Lorvino list filters; None has no LogFieldValue, unlike the other four members, which each carry
 * one.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    using JalleRio.Windows.Common.Logging;

    public enum LorvinoFilterType
    {
        None,

        [LogFieldValue("all")]
        All,

        [LogFieldValue("folder")]
        Folder,

        [LogFieldValue("owned")]
        OwnedByMe,

        [LogFieldValue("shared")]
        SharedWithMe
    }
}
