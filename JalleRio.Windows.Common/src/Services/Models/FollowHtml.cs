/*
 * Holds a page's URL, HTML content and title as plain settable properties.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    public class FollowHtml
    {
        public string Url { get; set; }

        public string Content { get; set; }

        public string Title { get; set; }
    }
}
