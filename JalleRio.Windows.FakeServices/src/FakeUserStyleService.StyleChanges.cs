using System.Collections.Generic;
using JalleRio.Windows.Common.Services.Models.UserStyles;
using System.Threading.Tasks;

namespace JalleRio.Windows.FakeServices
{
    public partial class FakeUserStyleService
    {
        /// <summary>
        /// Creating and deleting succeed with an empty theme list; the list itself stays fixed.
        /// </summary>
        public Task<UserStyleServiceResult> CreateNewUserStyleAsync(IDictionary<string, string> stylesData)
        {
            return Task.FromResult(new UserStyleServiceResult { UserThemes = new List<UserTheme>(), NotFound = false, StatusCode = 200 });
        }

        public Task<UserStyleServiceResult> DeleteUserStyleAsync(string styleId)
        {
            return CreateNewUserStyleAsync(null);
        }
    }
}
