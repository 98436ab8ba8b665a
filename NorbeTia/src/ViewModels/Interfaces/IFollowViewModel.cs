/*
 * View model of a follow window, holding the follow content it shows.
 */
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace NorbeTia.ViewModels.Interfaces
{
    public interface IFollowViewModel : ILorvinoViewModel
    {
        FollowHtml FollowHtml { get; set; }
    }
}
