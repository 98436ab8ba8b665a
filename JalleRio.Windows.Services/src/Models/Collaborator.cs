/*
 * JSON request models for a collaborator: the base type carries an email, and the derived type
 * adds a permission serialized as the string that PermissionType.JsonValue gives at construction.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Services.Models
{
    public class Collaborator
    {
        public Collaborator(string email)
        {
            Email = email;
        }

        [JsonProperty("email")]
        public string Email { get; }
    }

    public class CollaboratorWithPermissions : Collaborator
    {
        public CollaboratorWithPermissions(string email, PermissionType permission) : base(email)
        {
            Permission = permission.JsonValue();
        }

        [JsonProperty("permission")]
        public string Permission { get; }
    }
}
