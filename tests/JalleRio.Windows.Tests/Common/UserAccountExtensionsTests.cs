/*
 * Checks that ValidUntilDateTime reads a licence's ValidUntil string as a date, and gives
 * DateTime.MinValue for a null licence.
 */
using System;
using JalleRio.Windows.Common.Services.Models;
using Xunit;

namespace JalleRio.Windows.Tests.Common
{
    public class UserAccountExtensionsTests
    {
        [Fact]
        public void ValidUntilIsReadAsADateAndIsMinValueWithoutALicence()
        {
            Assert.Equal(new DateTime(2030, 1, 2), new LicenseInformation { ValidUntil = "2030-01-02" }.ValidUntilDateTime());
            Assert.Equal(DateTime.MinValue, ((LicenseInformation)null).ValidUntilDateTime());
        }
    }
}
