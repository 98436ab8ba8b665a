using System;
using JalleRio.Windows.Common.Services.Models;
using Xunit;

namespace JalleRio.Windows.Tests.Common
{
    public class UserAccountExtensionsTests
    {
        private static LicenseInformation Plan(Features features, bool uploadBlocked = false) =>
            new LicenseInformation { Features = features, IsUploadBlocked = uploadBlocked };

        [Fact]
        public void CoreRightsComeFromTheCorePlanAndPitchRightsFromThePitchPlan()
        {
            var all = new Features { IsCoreCreate = true, IsPitchCreate = true, IsCommentingEnabled = true, CanRemotePresent = true, IsPitchAnalyticsAvailable = true };
            var coreOnly = new UserAccount { Core = Plan(all, uploadBlocked: true), Pitch = Plan(new Features()) };
            var pitchOnly = new UserAccount { Core = Plan(new Features()), Pitch = Plan(all) };

            Assert.True(coreOnly.IsCoreLorvinoCreationEnabled());
            Assert.True(coreOnly.IsCoreUploadBlocked());
            Assert.False(coreOnly.IsPitchLorvinoCreationEnabled() || coreOnly.IsCommentingEnabled() || coreOnly.IsLiveLorvinoEnabled() || coreOnly.IsPitchAnalyticsAvailable());

            Assert.False(pitchOnly.IsCoreLorvinoCreationEnabled() || pitchOnly.IsCoreUploadBlocked());
            Assert.True(pitchOnly.IsPitchLorvinoCreationEnabled() && pitchOnly.IsCommentingEnabled() && pitchOnly.IsLiveLorvinoEnabled() && pitchOnly.IsPitchAnalyticsAvailable());
        }

        [Fact]
        public void MissingAccountPlanOrFeaturesGrantNothing()
        {
            UserAccount none = null;
            var noPlans = new UserAccount();
            var noFeatures = new UserAccount { Core = Plan(null), Pitch = Plan(null) };

            foreach (var account in new[] { none, noPlans, noFeatures })
            {
                Assert.False(account.IsCoreLorvinoCreationEnabled() || account.IsCoreUploadBlocked() || account.IsPitchLorvinoCreationEnabled()
                    || account.IsCommentingEnabled() || account.IsLiveLorvinoEnabled() || account.IsPitchAnalyticsAvailable());
            }
        }

        [Fact]
        public void ValidUntilIsReadAsADateAndIsMinValueWithoutALicence()
        {
            Assert.Equal(new DateTime(2030, 1, 2), new LicenseInformation { ValidUntil = "2030-01-02" }.ValidUntilDateTime());
            Assert.Equal(DateTime.MinValue, ((LicenseInformation)null).ValidUntilDateTime());
        }
    }
}
