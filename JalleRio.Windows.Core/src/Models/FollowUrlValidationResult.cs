/*
 * Carries an Oid and reports validity by delegating to that Oid's IsValid check. InvalidResult is
 * one shared instance built with a null Oid.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Models
{
    public class FollowUrlValidationResult

    {
        public static readonly FollowUrlValidationResult InvalidResult = new FollowUrlValidationResult(null);

        public FollowUrlValidationResult(Oid oid)
        {
            Oid= oid;
        }

        public bool IsValid => Oid.IsValid();

        public Oid Oid { get; }
    }
}
