using System;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Desktop.Utils.Update
{
    /// <summary>
    /// One update session: where it was started, its id in the log, and the version it updates
    /// to once that is known. Disposed when the session ends.
    /// </summary>
    public class UpdateSessionState : IDisposable
    {
        public UpdateSessionState(UpdateStartedFrom? startedFrom)
        {
            this.StartedFrom = startedFrom;
            this.SessionId = Guid.NewGuid().ToString();
        }

        public UpdateStartedFrom? StartedFrom { get; }

        public string SessionId { get; }

        public Version UpdateVersion { get; set; }

        public virtual void Dispose()
        {
        }
    }
}
