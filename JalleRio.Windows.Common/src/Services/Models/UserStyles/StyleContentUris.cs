/*
 * Same two keys as StyleContentAccessUrls, but filled from the theme's content_uris object
 * instead.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.UserStyles {
    public class StyleContentUris {
        [JsonProperty("theme_asset")]
        public string ThemeAsset { get; set; }

        [JsonProperty("theme_thumbnail")]
        public string ThemeThumbnail { get; set; }
    }
}
