/*
 * Immutable value pairing an update event type with a progress number; a default instance has both
 * at their zero values.
 */
namespace JalleRio.Windows.Core.Models.Platform
{
    public struct ApplicationUpdateProgress
    {
        public ApplicationUpdateProgress(ApplicationUpdateEventType eventType, double progress)
        {
            this.EventType = eventType;
            this.Progress = progress;
        }

        public ApplicationUpdateEventType EventType { get; }

        public double Progress { get; }
    }
}
