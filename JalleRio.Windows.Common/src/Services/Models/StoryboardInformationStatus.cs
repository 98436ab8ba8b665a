/*
 * Storyboard information status. Wait is 0, so it is also the enum's default value.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    public enum StoryboardInformationStatus
    {
        Wait,
        Success,
        Failed
    }
}
