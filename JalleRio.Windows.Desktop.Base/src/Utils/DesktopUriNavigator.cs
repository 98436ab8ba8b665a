/*
 * Opens web pages and Explorer windows for the desktop app, and also holds a helper for Facebook
 * login. The TryNavigateTo methods pass fixed site addresses to TryNavigate. The three-argument
 * overload appends utm_source, utm_medium and utm_campaign first. The single-argument TryNavigate
 * logs Started, launches the address through StartProcess, and then logs Successful or Failed
 * without rethrowing. TrySelectInExplorer runs explorer.exe /select for one file, or calls shell32
 * to select many files per folder. StartProcess and LogTryNavigate are virtual, so subclasses can
 * replace process launch and logging. FacebookLoginHelper builds a token-based login URL, reads
 * the redirect callback, and expires Facebook cookies in the application's cookie store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Utils.Lorvino;

namespace JalleRio.Windows.Desktop.Utils
{
    /// <summary>
    /// Registered with MEF under the IUriNavigator contract.
    /// </summary>
    [Export(typeof(IUriNavigator))]
    public class DesktopUriNavigator : LoggingFunctionalityBase, IUriNavigator
    {
        /// <summary>
        /// The utm_source value placed on every address built by the three-argument TryNavigate.
        /// </summary>
        private const string DESKTOP_SOURCE = "norbetia";
        private const string SETTING_DIALOG_MEDIUM = "settings_dialog";
        private const string MENU_ITEM_MEDIUM = "menu_item";
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly IStructuredLogging structuredLogging;

        public DesktopUriNavigator(
            IPreferencesDataStorage preferencesDataStorage,
            IStructuredLogging structuredLogging)
            : base(structuredLogging)
        {
            this.preferencesDataStorage = preferencesDataStorage;
            this.structuredLogging = structuredLogging;
        }

        #region Navigation

        /// <summary>
        /// Returns false for null and true once the shell call finishes. Paths that are blank or do
        /// not exist are dropped silently, so a list with no existing files still returns true.
        /// Exceptions are logged and give false.
        /// </summary>
        public bool TrySelectInExplorer(IEnumerable<string> filePaths)
        {
            if (filePaths == null)
            {
                return false;
            }

            try
            {
                OpenFolderAndSelectFiles(filePaths);
                return true;
            }
            catch (Exception ex)
            {
                structuredLogging.LogException(ex);
            }

            return false;
        }

        public bool TrySelectInExplorer(string path)
        {
            // Only an existing file is accepted. File.Exists is false for directories, so a folder
            // path returns false without opening Explorer.
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                return false;
            }

            try
            {
                // The path is quoted so spaces survive, as in /select,"C:\My Files\a.txt".
                StartProcess("explorer.exe", $"/select,\"{path}\"");
                return true;
            }
            catch (Exception ex)
            {
                structuredLogging.LogException(ex);
            }

            return false;
        }

        public virtual void TryNavigate(string url, string medium, string campaign)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            // For example, the pricing page with medium login_dialog and campaign sign_up_now
            // becomes
            // ".../pricing/?utm_source=norbetia&utm_medium=login_dialog&utm_campaign=sign_up_now".
            // Medium and campaign are inserted as given.
            var fullUrl = url;
            fullUrl += $"?utm_source={DESKTOP_SOURCE}";
            fullUrl += $"&utm_medium={medium}";
            fullUrl += $"&utm_campaign={campaign}";

            // Only this exact upgrade address with a signed-in account gets utm_term, built as
            // "a370" followed by the user id.
            if (url == "https://www.slides.example/upgrade/" && preferencesDataStorage.UserAccount != null)
            {
                fullUrl += $"&utm_term=a370{preferencesDataStorage.UserAccount.UserId}";
            }

            TryNavigate(fullUrl);
        }

        /// <summary>
        /// Blank addresses are ignored. A failure in StartProcess is caught and logged as Failed
        /// with the exception, so callers never see it.
        /// </summary>
        public virtual void TryNavigate(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                return;
            }

            try
            {
                LogTryNavigate(uri, StatusLogFieldValues.Started);

                // With no arguments, the address is handed to Process.Start as the file name,
                // which lets the system open it with its registered handler.
                StartProcess(uri);

                LogTryNavigate(uri, StatusLogFieldValues.Successful);
            }
            catch (Exception ex)
            {
                LogTryNavigate(uri, StatusLogFieldValues.Failed, ex);
            }
        }

        #region Public navigation methods

        public void TryNavigateToLorvinoForWindowsHelp()
        {
            TryNavigate(
                url: "https://www.slides.example/support/article/win/",
                medium: SETTING_DIALOG_MEDIUM,
                campaign: "knowledge_base_for_lorvino_for_windows"
            );
        }

        /// <summary>
        /// isMenu only changes the utm_medium value, between menu_item and settings_dialog. The
        /// address and campaign stay the same.
        /// </summary>
        public void TryNavigateToPitchForWindowsHelp(bool isMenu = false)
        {
            TryNavigate(
                url: "https://www.slides.example/business/kb/",
                medium: isMenu ? MENU_ITEM_MEDIUM : SETTING_DIALOG_MEDIUM,
                campaign: "knowledge_base_for_lorvino_business_for_windows");
        }

        public void TryNavigateToPricingPage()
        {
            TryNavigate(
                url: "https://www.slides.example/pricing/",
                medium: "login_dialog",
                campaign: "sign_up_now");
        }

        public void TryNavigateToForgotYourPasswordPage()
        {
            TryNavigate(
                url: "https://www.slides.example/profile/reset/",
                medium: "login_dialog",
                campaign: "forgot_password");
        }

        /// <summary>
        /// Pro users go to the renew page with campaign renew. Others go to the upgrade page, which
        /// also picks up utm_term when an account is signed in.
        /// </summary>
        public void TryNavigateToAccountRenewOrUpgrade(bool isProUser)
        {
            string uri = isProUser ? "https://www.slides.example/plan/renew/" : "https://www.slides.example/upgrade/";
            string campaign = isProUser ? "renew" : "upgrade";

            TryNavigate(uri, medium: "invalid_license_dialog", campaign: campaign);
        }

        /// <summary>
        /// Single-argument calls like this one skip UTM tagging and go straight to logging and
        /// launch.
        /// </summary>
        public void TryNavigateToRemotePresentHelpArticle()
        {
            TryNavigate("https://www.slides.example/support/article/presenting/presenting-a-lorvino-remotely/");
        }

        public void TryNavigateToAccountAndEmailSettings()
        {
            TryNavigate(
                url: "https://www.slides.example/settings/",
                medium: SETTING_DIALOG_MEDIUM,
                campaign: "view_account_and_email_settings");
        }

        public void TryNavigateToSettings()
        {
            TryNavigate("https://www.slides.example/settings/");
        }

        /// <summary>
        /// The link is placed into the path as given, with no encoding.
        /// </summary>
        public void TryNavigateToAnalyticsDetails(string link)
        {
            TryNavigate($"https://www.slides.example/analytics/details/{link}");
        }

        public void TryNavigateToLink(string link)
        {
            TryNavigate($"https://www.slides.example/view/{link}/");
        }

        public void TryNavigateToLearnCenterForLorvino()
        {
            TryNavigate(
                url: "https://www.slides.example/support/",
                medium: SETTING_DIALOG_MEDIUM,
                campaign: "learn_center_for_lorvino");
        }

        /// <summary>
        /// The medium comes from the enum's Description text.
        /// </summary>
        public void TryNavigateToPitchLearnCenter(UriMediumEnum medium = UriMediumEnum.SettingDialogMedium)
        {
            TryNavigate(
                url: "https://www.slides.example/business/workshop/",
                medium: medium.Description(),
                campaign: "learn_center_for_lorvino_business_for_windows");
        }

        public void TryNavigateToContactSupport()
        {
            TryNavigate(
                url: "https://www.slides.example/support/ticket/?source=learnsupport_page",
                medium: SETTING_DIALOG_MEDIUM,
                campaign: "contact_support");
        }

        public void TryNavigateToPitchContactSupport(bool isMenu = false)
        {
            TryNavigate(
                url: "https://www.slides.example/business/support/",
                medium: isMenu ? MENU_ITEM_MEDIUM : SETTING_DIALOG_MEDIUM,
                campaign: "contact_support_lorvino_business_for_windows");
        }

        public void TryNavigateToWorkshopAndTraining(bool isMenu = false)
        {
            TryNavigate(
                url: "https://www.slides.example/business/workshop/",
                medium: isMenu ? MENU_ITEM_MEDIUM : SETTING_DIALOG_MEDIUM,
                campaign: "pitch_workshop_and_training");
        }

        public virtual void TryNavigateToPurchaseLorvinoBusiness()
        {
            TryNavigate("https://www.slides.example/signup/business/payment/");
        }

        public void TryNavigateToDesktopEULA()
        {
            TryNavigate("https://www.slides.example/desktop-eula/");
        }

        public void TryNavigateToBusinessApp()
        {
            TryNavigate("https://www.slides.example/download/business/");
        }

        public void TryNavigateToCoreApp()
        {
            TryNavigate("https://www.slides.example/downloading/");
        }

        public void TryNavigateToRenewPage(bool isEduLicense, bool isSingleUserLicense)
        {
            // The edu check wins over single-user, so true and true opens the edu renew page. When
            // both are false, the business purchase page opens. The targets are virtual and may be
            // overridden.
            if (isEduLicense)
            {
                TryNavigateToRenewEdu();
            }
            else if (isSingleUserLicense)
            {
                TryNavigateToRenewSingleUserLicense();
            }
            else
            {
                TryNavigateToPurchaseLorvinoBusiness();
            }
        }

        public virtual void TryNavigateToRenewEdu()
        {
            TryNavigate("https://www.slides.example/plan/renew/edu/");
        }

        public virtual void TryNavigateToRenewSingleUserLicense()
        {
            TryNavigate("https://www.slides.example/plan/renew/");
        }

        public void TryNavigateToCoreDashboard()
        {
            TryNavigate("https://www.slides.example/dashboard/");
        }

        public void TryNavigateToPitchDashboard()
        {
            TryNavigate("https://www.slides.example/dashboard/next/");
        }

        public void TryNavigateToContactSales()
        {
            TryNavigate("https://www.slides.example/contact/sales/", "upsell_dialog", "contact_sales");
        }

        #endregion

        #endregion

        #region OS level navigation

        #region Win32 API

        // This operation combines multiple "open folder and select file / files" requests to only do the operation
        // once, for performance reasons.
        private static void OpenFolderAndSelectFiles(IEnumerable<string> filesToSelect)
        {
            // The query drops blank or missing paths and groups the rest by directory. Each file
            // is converted to an item id list with ILCreateFromPath. For example, C:\a\1.txt,
            // C:\a\2.txt and C:\b\3.txt form two groups, giving two Explorer windows. The query is
            // lazy, so each group's conversions run as the loop reaches it.
            var fileGroup = filesToSelect
                .Where(filePath => !string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                .GroupBy(Path.GetDirectoryName)
                .Select(directoryFilesGroup => new
                {
                    Directory = directoryFilesGroup.Key,
                    Files = directoryFilesGroup.Select(ILCreateFromPath).ToArray(),
                });

            foreach (var directoryGroup in fileGroup)
            {
                var ptrFolder = ILCreateFromPath(directoryGroup.Directory);
                // Passes the folder's id list, the count of child items and the child id lists,
                // with flags 0.
                SHOpenFolderAndSelectItems(ptrFolder, (uint)directoryGroup.Files.Length, directoryGroup.Files, 0);
                ReleaseComObject(ptrFolder);
                ReleaseComObject(directoryGroup.Files);
            }
        }

        // ReSharper disable once RedundantNameQualifier
        [DllImport("shell32.dll", EntryPoint = "SHOpenFolderAndSelectItems", ExactSpelling = true)]
        private static extern int SHOpenFolderAndSelectItems(IntPtr pidlFolder, uint cidl, [In, MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, uint dwFlags);

        // ReSharper disable once RedundantNameQualifier
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr ILCreateFromPath([MarshalAs(UnmanagedType.LPTStr)] string pszPath);

        /// <summary>
        /// Releases only the arguments that are non-null runtime-callable wrappers. Any other value
        /// is skipped.
        /// </summary>
        private static void ReleaseComObject(params object[] comObjects)
        {
            foreach (var ptr in comObjects.Where(p => p != null && Marshal.IsComObject(p)))
            {
                Marshal.ReleaseComObject(ptr);
            }
        }

        #endregion

        /// <summary>
        /// Sequential Unicode layout mirroring the Win32 WIN32_FIND_DATAW structure, with inline
        /// fixed buffers of 260 and 14 characters, used as the out data of IShellLinkW.GetPath.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        [BestFitMapping(false)]
        // ReSharper disable once InconsistentNaming
        private struct WIN32_FIND_DATAW
        {
            public uint dwFileAttributes;

            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;

            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;

            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;

            public uint nFileSizeHigh;

            public uint nFileSizeLow;

            public uint dwReserved0;

            public uint dwReserved1;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string cAlternateFileName;
        }

        /// <summary>
        /// With InterfaceIsIUnknown, the declaration order must match the COM vtable order, so
        /// members cannot be reordered or removed. PreserveSig makes each method return its HRESULT
        /// instead of throwing.
        /// </summary>
        [ComImport]
        [Guid("000214F9-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IShellLinkW
        {
            [PreserveSig]
            int GetPath(StringBuilder pszFile, int cch, [In] [Out] ref WIN32_FIND_DATAW pfd, uint fFlags);

            [PreserveSig]
            int GetIDList(out IntPtr ppidl);

            [PreserveSig]
            int SetIDList([In] ref IntPtr pidl);

            [PreserveSig]
            int GetDescription(StringBuilder pszName, int cch);

            [PreserveSig]
            int SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);

            [PreserveSig]
            int GetWorkingDirectory(StringBuilder pszDir, int cch);

            [PreserveSig]
            int SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);

            [PreserveSig]
            int GetArguments(StringBuilder pszArgs, int cch);

            [PreserveSig]
            int SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);

            [PreserveSig]
            int GetHotkey(out ushort pwHotkey);

            [PreserveSig]
            int SetHotkey(ushort wHotkey);

            [PreserveSig]
            int GetShowCmd(out int piShowCmd);

            [PreserveSig]
            int SetShowCmd(int iShowCmd);

            [PreserveSig]
            int GetIconLocation(StringBuilder pszIconPath, int cch, out int piIcon);

            [PreserveSig]
            int SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);

            [PreserveSig]
            int SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);

            [PreserveSig]
            int Resolve(IntPtr hwnd, uint fFlags);

            [PreserveSig]
            int SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }

        /// <summary>
        /// Arguments that are null or whitespace select the one-parameter Process.Start, so a bare
        /// URL or file name is launched directly.
        /// </summary>
        public virtual void StartProcess(string fileNameOrUrl, string arguments = null)
        {
            if (string.IsNullOrWhiteSpace(arguments))
            {
                Process.Start(fileNameOrUrl);
            }
            else
            {
                Process.Start(fileNameOrUrl, arguments);
            }
        }

        /// <summary>
        /// Each navigation attempt becomes one structured event (Navigation on a Url, triggered by
        /// the user) with a url field. Exception details are attached when an exception is given,
        /// and the event is logged with the given status.
        /// </summary>
        public virtual void LogTryNavigate(string url, StatusLogFieldValues status, Exception exception = null)
        {
            structuredLogging.Create(
                ActionLogFieldValues.Navigation,
                ObjectLogFieldValues.Url,
                TriggerLogFieldValues.User
            ).WithField(
                "url", url)
            .WithExceptionInformationIfNotNull(exception)
            .LogWithStatus(status);
        }

        #endregion
    }

    /// <summary>
    /// Wraps FacebookClient for an embedded login flow. ClientId must be set before login URLs or
    /// tokens can be produced.
    /// </summary>
    public class FacebookLoginHelper : IFacebookLoginHelper
    {
        public const string FacebookBaseUrl = "https://www.facebook.com";
        /// <summary>
        /// Redirect path for the login. IsAtLoginSuccessUri compares only this path, not the host.
        /// </summary>
        public const string LoginSuccessUri = "/connect/login_success.html";
        private readonly IStructuredLogging structuredLogging;
        private readonly Facebook.FacebookClient client;

        public FacebookLoginHelper(IStructuredLogging structuredLogging)
        {
            this.structuredLogging = structuredLogging;
            client = new Facebook.FacebookClient();
        }

        public string ClientId { get; set; }

        /// <summary>
        /// Returns null until ClientId is set. Otherwise it requests a token response in popup
        /// display with the email scope, redirecting to the base address plus the success path.
        /// </summary>
        public Uri GetLoginUrl()
        {
            if (string.IsNullOrEmpty(ClientId))
            {
                return null;
            }

            return client.GetLoginUrl(new
            {
                client_id = ClientId,
                redirect_uri = FacebookBaseUrl + LoginSuccessUri,
                response_type = "token",
                display = "popup",
                scope = "email",
            });
        }

        /// <summary>
        /// True only when the callback parses and its error reason is user_denied. Unparseable
        /// addresses and other errors give false.
        /// </summary>
        public bool CancelledLogin(Uri uri)
        {
            var response = TryParseOAuthCallbackUrl(uri);

            return response != null && response.ErrorReason == "user_denied";
        }

        /// <summary>
        /// A token is returned only when ClientId is set, the callback parses as a success and the
        /// access token is non-empty. The expiry is carried over from the response.
        /// </summary>
        public FacebookAccessToken GetFacebookAccessTokenFrom(Uri uri)
        {
            if (string.IsNullOrEmpty(ClientId))
            {
                return null;
            }

            var response = TryParseOAuthCallbackUrl(uri);

            if (response != null && response.IsSuccess && !string.IsNullOrEmpty(response.AccessToken))
            {
                return new FacebookAccessToken(response.AccessToken, response.Expires);
            }

            return null;
        }

        /// <summary>
        /// Turns the client's try-parse pattern into a nullable result.
        /// </summary>
        public virtual Facebook.FacebookOAuthResult TryParseOAuthCallbackUrl(Uri uri)
        {
            if (!client.TryParseOAuthCallbackUrl(uri, out var response))
            {
                return null;
            }

            return response;
        }

        public bool IsAtLoginSuccessUri(Uri uri) => uri != null && uri.AbsolutePath == LoginSuccessUri;

        /// <summary>
        /// Cookies are cleared for both Facebook login hosts, since each keeps its own set.
        /// </summary>
        private static readonly Uri FaceBookLoginUrl1 = new Uri("https://ssl.facebook.com/desktopapp.php");
        private static readonly Uri FaceBookLoginUrl2 = new Uri("https://login.facebook.com/login.php");

        public void ClearCookies()
        {
            DeleteCookiesForUrl(FaceBookLoginUrl1);
            DeleteCookiesForUrl(FaceBookLoginUrl2);
        }

        private void DeleteCookiesForUrl(Uri url)
        {
            try
            {
                var cookies = System.Windows.Application.GetCookie(url);

                if (string.IsNullOrWhiteSpace(cookies))
                {
                    return;
                }

                // For example, "c_user=1; xs=2" gives the names c_user and xs. A fragment with no
                // '=' or starting with '=' is skipped, because IndexOf must be above 0.
                foreach (var cookie in cookies.Split(';'))
                {
                    if (cookie.IndexOf('=') > 0)
                    {
                        DeleteSingleCookie(cookie.Substring(0, cookie.IndexOf('=')).Trim(), url);
                    }
                }
            }
            catch (Exception ex)
            {
                structuredLogging.LogException(ex);
            }
        }

        private void DeleteSingleCookie(string name, Uri url)
        {
            try
            {
                // Sets an empty value that expired one day ago, written in RFC 1123 "R" format
                // with the invariant culture. That makes the store drop the cookie for every
                // .facebook.com host under path /.
                var date = DateTime.UtcNow.AddDays(-1).ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                var value = $"{name}=; expires={date}; path=/; domain=.facebook.com";
                System.Windows.Application.SetCookie(url, value);
            }
            catch (Exception ex)
            {
                structuredLogging.LogException(ex);
            }
        }
    }
}
