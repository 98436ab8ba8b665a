/*
 * Fixes the result kind to SfxCreationFailed and passes no info, so Info is null and only the
 * optional inner exception varies.
 */
using JalleRio.Windows.Core.Models.Enums;
using System;

namespace JalleRio.Windows.Core.Models
{
    public class SfxCreationFailedException : PortableFileCreationException
    {
        public SfxCreationFailedException(Exception innerException = null)
            : base(PortableCreationResultKind.SfxCreationFailed, null, innerException)
        {
        }
    }
}
