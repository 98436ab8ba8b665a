/*
 * Extension helpers that read license and account feature flags, each treating a null receiver or
 * any null link in the chain as the negative answer.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Services.Models {
    public static class UserAccountExtensions {
        /// <summary>
        /// Returns DateTime.MinValue for a null license; otherwise the conversion is left to
        /// GetDateTimeWithDateSupport on ValidUntil.
        /// </summary>
        public static DateTime ValidUntilDateTime(this LicenseInformation licenseInfo) {
            var result = DateTime.MinValue;
            if (licenseInfo == null) {
                return result;
            }
            return licenseInfo.ValidUntil.GetDateTimeWithDateSupport();
        }

        public static Boolean IsCoreUploadBlocked(this UserAccount userAccount) {
            if (userAccount == null) {
                return false;
            }

            // Comparing the nullable result with true makes a missing Core read as not blocked
            // instead of throwing.
            return userAccount.Core?.IsUploadBlocked == true;
        }

        public static Boolean IsCoreLorvinoCreationEnabled(this UserAccount userAccount) {
            if (userAccount == null) {
                return false;
            }

            // Both Core and Features may be null; either one missing yields false.
            return userAccount.Core?.Features?.IsCoreCreate == true;
        }

        public static Boolean IsPitchLorvinoCreationEnabled(this UserAccount userAccount) {
            if (userAccount == null) {
                return false;
            }

            // Reads from Pitch rather than Core; the remaining checks follow the same
            // null-to-false pattern.
            return userAccount.Pitch?.Features?.IsPitchCreate == true;
        }

        public static Boolean IsCommentingEnabled(this UserAccount userAccount) {
            if (userAccount == null) {
                return false;
            }

            return userAccount.Pitch?.Features?.IsCommentingEnabled == true;
        }

        public static Boolean IsLiveLorvinoEnabled(this UserAccount userAccount) {
            if (userAccount == null) {
                return false;
            }

            // The live feature is backed by the CanRemotePresent flag.
            return userAccount.Pitch?.Features?.CanRemotePresent == true;
        }

        public static Boolean IsPitchAnalyticsAvailable(this UserAccount userAccount) {
            if (userAccount == null) {
                return false;
            }

            return userAccount.Pitch?.Features?.IsPitchAnalyticsAvailable == true;
        }
    }
}
