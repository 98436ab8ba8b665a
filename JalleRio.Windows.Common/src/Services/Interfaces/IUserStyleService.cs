/*
 * MEF contract for user styles: list them, create one from name-value string pairs, or delete one
 * by id. All three report through UserStyleServiceResult.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using Models.UserStyles;

    [InheritedExport]
    public interface IUserStyleService
    {
        Task<UserStyleServiceResult> DownloadUserStylesListAsync();

        Task<UserStyleServiceResult> CreateNewUserStyleAsync(IDictionary<string, string> stylesData);

        Task<UserStyleServiceResult> DeleteUserStyleAsync(string styleId);
    }
}
