/*
 * Paging meta block from a list response, holding the total item count.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class Meta
    {
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
