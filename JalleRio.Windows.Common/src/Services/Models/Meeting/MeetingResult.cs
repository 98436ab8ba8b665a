/*
 * Pairs a meeting message id with its string arguments.
 */
namespace JalleRio.Windows.Common.Services.Models.Meeting {
    public class MeetingResult {
        public MeetingMessageId MessageId { get; set; }

        public string[] Arguments { get; set; }
    }
}
