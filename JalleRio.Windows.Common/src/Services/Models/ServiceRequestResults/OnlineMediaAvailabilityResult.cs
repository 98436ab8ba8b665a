using System.Collections.Generic;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Which of the asked media ids are already online; the set is only meaningful when the check
    /// succeeded.
    /// </summary>
    public class OnlineMediaAvailabilityResult {
        public bool IsCheckSucceeded { get; set; }

        public ISet<string> OnlineMediaIds { get; set; }
    }
}
