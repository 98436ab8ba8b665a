/*
 * Carries the failing SyncResult; no message is passed to the base exception.
 */
using System;

namespace JalleRio.Windows.Core.Models.Sync
{
    public class SyncProcessException : Exception
    {
        public SyncProcessException(SyncResult result)
        {
            this.Result = result;
        }

        public SyncResult Result { get; private set; }
    }
}
