/*
 * Immutable license summary: whether a license exists, whether use is allowed, and its valid-until
 * date, all set by the constructor.
 */
using System;

namespace JalleRio.Windows.Common.Models
{
    public class LicenseDataDescriptor
    {
        public bool HasLicense { get; }

        public bool IsAllowed { get; }

        public DateTime ValidUntil { get; }

        public LicenseDataDescriptor(bool hasLicense, bool isAllowed, DateTime validUntil)
        {
            HasLicense = hasLicense;
            IsAllowed = isAllowed;
            ValidUntil = validUntil;
        }
    }
}
