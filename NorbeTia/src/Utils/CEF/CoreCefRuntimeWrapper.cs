/*
 * Registers, through its Initialize override, the cross-origin requests that pages from the site's
 * own origins may make. Each call pairs one exact source origin with a target scheme and host, and
 * true as the last argument also admits that host's subdomains.
 */
using JalleRio.Windows.Desktop.Utils.CEF;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef
{
    public class CoreCefRuntimeWrapper : CefRuntimeBase
    {
        public override void Initialize()
        {
            // Every target host is listed once for http and once for https because a whitelist
            // entry matches a single target scheme. The first two entries let the https www origin
            // reach the video host.
            CefRuntime.AddCrossOriginWhitelistEntry("https://www.lorvino.com", "http", "youtube.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://www.lorvino.com", "https", "youtube.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("http://www.lorvino.com", "http", "lorvino.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("http://www.lorvino.com", "https", "lorvino.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://www.lorvino.com", "http", "lorvino.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://www.lorvino.com", "https", "lorvino.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://www.lorvino.com", "https", "cdn-a.lorvino.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://www.lorvino.com", "http", "cdn-a.lorvino.com", true);

            // Source origins are matched exactly, so the bare host without www needs entries of
            // its own, separate from the www ones above.
            CefRuntime.AddCrossOriginWhitelistEntry("http://lorvino.com", "http", "lorvino.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("http://lorvino.com", "https", "lorvino.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://lorvino.com", "https", "cdn-a.lorvino.com", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://lorvino.com", "http", "cdn-a.lorvino.com", true);
            // Only the bare https origin is given these two further hosts, each for both schemes.
            CefRuntime.AddCrossOriginWhitelistEntry("https://lorvino.com", "https", "static-cdn.example", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://lorvino.com", "http", "static-cdn.example", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://lorvino.com", "https", "upload-relay.example", true);
            CefRuntime.AddCrossOriginWhitelistEntry("https://lorvino.com", "http", "upload-relay.example", true);
        }
    }
}
