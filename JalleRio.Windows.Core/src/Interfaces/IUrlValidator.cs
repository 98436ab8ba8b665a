/*
 * MEF-exported URL checks, where one returns a bool and the other a FollowUrlValidationResult.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IUrlValidator
    {
        bool IsLorvinoUrl(string url);
        FollowUrlValidationResult IsFollowUrl(string url);
    }
}
