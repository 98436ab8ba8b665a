using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.UserStyles {
    /// <summary>
    /// Reply of the style service: the user's themes.
    /// </summary>
    public class UserStyleServiceResult {
        [JsonProperty("status_code")]
        public int StatusCode { get; set; }

        [JsonProperty("not_found")]
        public bool NotFound { get; set; }

        [JsonProperty("themes")]
        public List<UserTheme> UserThemes { get; set; }
    }
}
