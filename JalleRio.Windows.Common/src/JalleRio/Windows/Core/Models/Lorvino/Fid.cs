/*
 * Wraps a remote folder identifier, serialized to JSON under the name RemoteId, and gives it value
 * equality. Two Fid objects are equal when their RemoteId strings match ordinally, and the == and
 * != operators, Equals and GetHashCode all agree on this.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Core.Models.Lorvino
{
    public class Fid
    {
        [JsonProperty("RemoteId")]
        public string RemoteId { get; set; }

        public static Fid Remote(string uuidFolder)
        {
            return new Fid
            {
                RemoteId = uuidFolder
            };
        }

        public static bool operator !=(Fid fidA, Fid fidB)
        {
            return !(fidA == fidB);
        }

        public static bool operator ==(Fid fidA, Fid fidB)
        {
            // The reference checks come first, so two nulls compare equal and a single null
            // compares unequal without calling Equals on null or recursing into this operator.
            if (ReferenceEquals(fidA, fidB))
            {
                return true;
            }

            if (ReferenceEquals(fidA, null) || ReferenceEquals(fidB, null))
            {
                return false;
            }

            return fidA.Equals(fidB);
        }

        protected bool Equals(Fid other)
        {
            return string.Equals(RemoteId, other.RemoteId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            // The runtime types must match exactly, so a subclass instance never equals a plain
            // Fid, even with the same RemoteId.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Fid) obj);
        }

        public override int GetHashCode()
        {
            // A null RemoteId hashes to 0, which agrees with Equals treating two null RemoteIds as
            // equal. RemoteId is settable, so a Fid must not change while it is a key in a hashed
            // collection.
            return RemoteId?.GetHashCode() ?? 0;
        }
    }
}
