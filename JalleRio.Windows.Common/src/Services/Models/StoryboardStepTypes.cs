/*
 * Kinds of storyboard step. Pathpoint is 0, so it is also the default value.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    public enum StoryboardStepTypes
    {
        Pathpoint,
        Animation,
        Video
    }
}
