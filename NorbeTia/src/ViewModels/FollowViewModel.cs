/*
 * Holds one downloaded follow page for display and identifies the screen by that page's URL.
 */
using Caliburn.Micro;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using NorbeTia.ViewModels.Interfaces;

namespace NorbeTia.ViewModels
{
    public class FollowViewModel : Screen, IFollowViewModel
    {
        public string Id
        {
            // Throws NullReferenceException if read before FollowHtml is set.
            get { return FollowHtml.Url; }
        }

        public FollowHtml FollowHtml { get; set; }
    }
}
