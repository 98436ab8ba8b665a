using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Common.Services.Models.Tokens {
    /// <summary>
    /// Token for one step of a media conversion: start, status poll or finish.
    /// </summary>
    public class MediaConversionToken : EditorServiceToken {
    }
}
