/*
 * Names product features for log fields. Each member maps through LogFieldValue to a lower-case
 * snake_case string, and Editor, declared first, is the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum FeatureLogFieldValues
    {
        [LogFieldValue("editor")]
        Editor,

        [LogFieldValue("onboarding")]
        Onboarding,

        [LogFieldValue("revocable_share")]
        RevocableShare,

        /// <summary>
        /// trial_expired_popup, license_expired_popup, trial_ribbon and license_expired_ribbon are
        /// also strings of ObjectLogFieldValues members, so the text alone does not show which enum
        /// supplied it.
        /// </summary>
        [LogFieldValue("trial_expired_popup")]
        TrialExpiredPopup,

        [LogFieldValue("license_expired_popup")]
        LicenseExpiredPopup,

        [LogFieldValue("trial_ribbon")]
        TrialRibbon,

        [LogFieldValue("license_expired_ribbon")]
        LicenseExpiredRibbon,

        /// <summary>
        /// The label "lorvino_privacy" is longer than the member name Privacy.
        /// </summary>
        [LogFieldValue("lorvino_privacy")]
        Privacy,

        [LogFieldValue("pdf_export")]
        PdfExport,
		
		[LogFieldValue("sso")]
        Sso,

        [LogFieldValue("paywall")]
        Paywall,

        [LogFieldValue("quick_present")]
        QuickPresent,

        [LogFieldValue("template_chooser")]
        TemplateChooser,

        [LogFieldValue("share")]
        Share,

        [LogFieldValue("migration")]
        Migration,

        [LogFieldValue("team_share")]
        TeamShare
    }
}
