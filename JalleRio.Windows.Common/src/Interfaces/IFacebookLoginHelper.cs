/*
 * Contract for browser-driven Facebook login: builds the login URL, checks navigated URIs for
 * success or cancel, extracts the access token and clears cookies.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    using System.ComponentModel.Composition;
    using System;
    using Models;

    [InheritedExport]
    public interface IFacebookLoginHelper
    {
        Uri GetLoginUrl();

        bool IsAtLoginSuccessUri(Uri uri);

        bool CancelledLogin(Uri uri);

        void ClearCookies();

        FacebookAccessToken GetFacebookAccessTokenFrom(Uri uri);

        string ClientId { get; set; }
    }
}
