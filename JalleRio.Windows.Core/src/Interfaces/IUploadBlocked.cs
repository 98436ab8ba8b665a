/*
 * Single read-only bool contract with no MEF export.
 */
namespace JalleRio.Windows.Core.Interfaces
{
    public interface IUploadBlocked
    {
        bool IsUploadBlocked { get; }
    }
}
