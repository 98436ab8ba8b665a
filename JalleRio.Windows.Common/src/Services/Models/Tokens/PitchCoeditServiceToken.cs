using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Common.Services.Models.Tokens {
    /// <summary>
    /// Collaboration policy of a co-edit session: the same host, policy and signature.
    /// </summary>
    public class PitchCoeditServiceToken : CollabPolicy {
    }
}
