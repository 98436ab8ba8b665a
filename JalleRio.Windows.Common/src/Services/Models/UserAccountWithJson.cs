/*
 * UserAccount that also carries its source JSON text, kept out of serialization, and can copy
 * itself.
 */
using Newtonsoft.Json;
using Object = System.Object;

namespace JalleRio.Windows.Common.Services.Models
{
    public class UserAccountWithJson : UserAccount
    {
        [JsonIgnore]
        public string UserAccountJson { get; set; }

        public UserAccountWithJson ShallowClone()
        {
            // MemberwiseClone copies fields only, so reference-typed members are shared with the
            // copy.
            return (UserAccountWithJson) this.MemberwiseClone();
        }
    }
}
