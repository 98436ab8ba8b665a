/*
 * Outcome holder where success means no Exception, so a fresh instance reports success.
 */
using System;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    public class CreateSfxResult
    {
        public Exception Exception { get; set; }
        public bool IsSuccess => Exception == null;
    }
}
