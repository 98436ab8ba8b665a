/*
 * MEF-exported navigation contract that also logs through ILoggingFunctionality. Only the two
 * TrySelectInExplorer overloads return a bool, one taking many file paths and one taking a single
 * path. Every other declared member is a void TryNavigateTo call. The isMenu flags default to
 * false, and TryNavigateToPitchLearnCenter defaults its medium to
 * UriMediumEnum.SettingDialogMedium.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IUriNavigator : ILoggingFunctionality
    {
        bool TrySelectInExplorer(IEnumerable<string> filePaths);
        bool TrySelectInExplorer(string path);
        void TryNavigateToLorvinoForWindowsHelp();
        void TryNavigateToPitchForWindowsHelp(bool isMenu = false);
        void TryNavigateToPricingPage();
        void TryNavigateToForgotYourPasswordPage();
        void TryNavigateToAccountRenewOrUpgrade(bool isProUser);
        void TryNavigateToRemotePresentHelpArticle();
        void TryNavigateToAccountAndEmailSettings();
        void TryNavigateToLearnCenterForLorvino();
        void TryNavigateToPitchLearnCenter(UriMediumEnum medium = UriMediumEnum.SettingDialogMedium);
        void TryNavigateToContactSupport();
        void TryNavigateToPitchContactSupport(bool isMenu = false);
        void TryNavigateToSettings();
        /// <summary>
        /// These two are the only navigation members that take a caller-supplied link string.
        /// </summary>
        void TryNavigateToAnalyticsDetails(string link);
        void TryNavigateToLink(string link);
        void TryNavigateToWorkshopAndTraining(bool isMenu = false);
        void TryNavigateToPurchaseLorvinoBusiness();
        void TryNavigateToDesktopEULA();
        void TryNavigateToBusinessApp();
        void TryNavigateToCoreApp();
        /// <summary>
        /// Takes two license flags, both required.
        /// </summary>
        void TryNavigateToRenewPage(bool isEduLicense, bool isSingleUserLicense);
        void TryNavigateToCoreDashboard();
        void TryNavigateToPitchDashboard();
        void TryNavigateToContactSales();
    }
}
