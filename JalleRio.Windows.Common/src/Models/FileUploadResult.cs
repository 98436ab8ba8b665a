/*
 * DataContract for a PostResponse element in an empty namespace, exposing its Location member.
 */
using System.Runtime.Serialization;

namespace JalleRio.Windows.Common.Models
{
    [DataContract(Name = "PostResponse", Namespace = "")]
    public class FileUploadResult
    {
        [DataMember(Name = "Location")]
        public string Location { get; set; }
    }
}
