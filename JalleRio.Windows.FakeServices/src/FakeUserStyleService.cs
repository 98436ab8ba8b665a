/*
 * Returns one hard-coded user theme as the user style list, wrapped in a result marked as found
 * with status code 200. The theme's range id, theme id and content keys all share one identifier.
 * Its access urls end with the same keys as its content uris.
 */
using System.Collections.Generic;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.UserStyles;
using System.Threading.Tasks;

namespace JalleRio.Windows.FakeServices
{
    public partial class FakeUserStyleService : IUserStyleService
    {
        /// <summary>
        /// A new result object is built on each call and returned already completed, so callers may
        /// modify the returned list without affecting later calls.
        /// </summary>
        public Task<UserStyleServiceResult> DownloadUserStylesListAsync()
        {
            return Task.FromResult(new UserStyleServiceResult()
            {
                UserThemes = new List<UserTheme>()
                {
                     new UserTheme
                         {
                             // UserId and HashId carry the same value, and ModifiedAt is given as
                             // a plain integer.
                             UserId = "130155655",
                             Name = "My theme 2",
                             ModifiedAt = 1427195530,
                             ContentAccessUrls = new StyleContentAccessUrls
                                 {
                                     ThemeAsset =
                                         "https://s3.amazonaws.com/user_themes.lorvino.com/theme_asset-8a09cf79-042a-4853-b38a-ad19a8d07244",
                                     ThemeThumbnail =
                                         "https://s3.amazonaws.com/user_themes.lorvino.com/theme_thumbnail-8a09cf79-042a-4853-b38a-ad19a8d07244"
                                 },
                             RangeId = "8a09cf79-042a-4853-b38a-ad19a8d07244",
                             ThemeId = "8a09cf79-042a-4853-b38a-ad19a8d07244",
                             HashId = "130155655",
                             ContentUris = new StyleContentUris
                                 {
                                     ThemeAsset =
                                         "theme_asset-8a09cf79-042a-4853-b38a-ad19a8d07244",
                                     ThemeThumbnail =
                                         "theme_thumbnail-8a09cf79-042a-4853-b38a-ad19a8d07244"
                                 }
                                                 }
                                             },
                                             NotFound = false,
                                             StatusCode = 200
                                         });
        }
    }
}
