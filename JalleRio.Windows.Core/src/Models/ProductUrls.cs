/*
 * Gathers web addresses as compile-time constants. Nearly all of them are built by appending a
 * path to BaseUrl, so changing BaseUrl moves them all together; SsoFaq is the one absolute address
 * that does not follow it. Because they are const, assemblies compiled against them embed the
 * values and need rebuilding to see a change.
 */
namespace JalleRio.Windows.Core.Models
{
    public class ProductUrls
    {
        public const string BaseUrl = "https://app.example";
        public const string PricingPageUrl = BaseUrl + "/pricing/";

        public const string CoreDashboardUrl = BaseUrl + "/dashboard/";
        public const string PitchDashboardUrl = BaseUrl + "/dashboard/next/";

        /// <summary>
        /// A private path piece used only by ForgotYourPasswordUrl.
        /// </summary>
        private const string PasswordResetUrl = "/profile/reset/";
        public const string ForgotYourPasswordUrl = BaseUrl + PasswordResetUrl;

        public const string UpgradeAccountUrl = BaseUrl + "/upgrade/";
        public const string UpgradeToPremium = BaseUrl + "/upgrade/plan/premium/";
        public const string RenewProAccountUrl = BaseUrl + "/plan/renew/";
        public const string AccountAndEmailSettingsUrl = BaseUrl + "/settings/";
        public const string LearnCenterForLorvinoUrl = BaseUrl + "/support/";
        public const string LorvinoForWindowsKnowledgebaseUrl = BaseUrl + "/support/article/win/";

        public const string ContactSupportUrl = BaseUrl + "/support/ticket/?source=learnsupport_page";

        public const string ContactSales = BaseUrl + "/contact/sales/";

        /// <summary>
        /// Resolves to the same address as PitchWorkshopAndTraining.
        /// </summary>
        public const string PitchLearnCenter = BaseUrl + "/business/workshop/";
        public const string PitchKnowledgebase = BaseUrl + "/business/kb/";
        public const string PitchContactSupport = BaseUrl + "/business/support/";

        public const string RemotePresentHelpArticle = BaseUrl + "/support/article/presenting/presenting-a-lorvino-remotely/";

        public const string ViewAnalytics = BaseUrl + "/analytics/";
        /// <summary>
        /// Holds a {0} placeholder, so it must pass through string.Format with one argument before
        /// use; CreateAnalyticsForLorvino follows the same rule.
        /// </summary>
        public const string ViewAnalyticsDetails = BaseUrl + "/analytics/details/{0}";
        public const string CreateAnalyticsForLorvino = BaseUrl + "/analytics/create-link/{0}";

        public const string PitchWorkshopAndTraining = BaseUrl + "/business/workshop/";

        public const string PurchaseLorvinoBusiness = BaseUrl + "/signup/business/payment/";

        public const string RenewNextEdu = BaseUrl + "/plan/renew/edu/";
        /// <summary>
        /// Resolves to the same address as RenewProAccountUrl.
        /// </summary>
        public const string RenewNextSUL = BaseUrl + "/plan/renew/";

        /// <summary>
        /// Needed for desktops apps
        /// </summary>
        public const string DesktopEULA = BaseUrl + "/desktop-eula/";

        public const string BusinessApp = BaseUrl + "/download/business/";
        public const string CoreApp = BaseUrl + "/downloading/";

        /// <summary>
        /// Absolute and not built on BaseUrl, so changing BaseUrl leaves it as it is.
        /// </summary>
        public const string SsoFaq = "https://go.example/e4dofqs/";

        public const string SystemRequirements = BaseUrl + "/business/kb/get-started/system-requirements/";
    }
}
