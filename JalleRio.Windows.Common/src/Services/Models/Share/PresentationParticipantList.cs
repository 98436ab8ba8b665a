namespace JalleRio.Windows.Common.Services.Models.Share {
    /// <summary>
    /// The participants of one presentation, as the follow service lists them.
    /// </summary>
    public class PresentationParticipantList {
    }
}
