/*
 * Paywalled feature labels; LiveLorvino is 0 and so the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum PaywallFeatures
    {
        [LogFieldValue("live_lorvino")]
        LiveLorvino,

        [LogFieldValue("commenting")]
        Commenting,

        [LogFieldValue("analytics")]
        Analytics
    }
}
