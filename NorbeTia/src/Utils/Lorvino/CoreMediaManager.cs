/*
 * Maps media URLs to a host-independent path and tells local media URLs apart.
 * CreateUnifiedMediaUrl keeps part of the path for the listed storage hosts, for YouTube and for
 * the local media host, and returns null for anything else. IsLocalUrl defers to the string
 * extension that compares the host with CoreLocalMediaHostName.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.Utils.Lorvino
{
    public class CoreMediaManager : MediaManager
    {
        /// <summary>
        /// Host that marks locally served media. Both CreateUnifiedMediaUrl and IsLocalMediaUrl
        /// compare against it.
        /// </summary>
        public const string CoreLocalMediaHostName = "local.lorvino.media";

        public CoreMediaManager(IMediaStore mediaStore, IHashProvider hashProvider, IBinaryDownloaderService binaryDownloaderService, IConnectionHealthChecker connectionHealthChecker)
            : base(mediaStore, hashProvider, binaryDownloaderService, connectionHealthChecker)
        {
        }

        public override string CreateUnifiedMediaUrl(string url)
        {
            try
            {
                // A null, relative or malformed url makes this throw, and the catch turns that
                // into null.
                var uri = new Uri(url);

                if (uri.Host.EndsWith("s3.amazonaws.com") || uri.Host.EndsWith("static.slidecontent.example") || uri.Host.EndsWith("media.slideusercontent.example"))
                {
                    var mediaFolder = "/media";
                    var convertedFolder = "/converted";
                    var templateSymbol = "/templateadmin-pdf-symbol";
                    var absolutePath = uri.AbsolutePath;
                    int subStringIndex = -1;

                    if (absolutePath.Contains(mediaFolder))
                    {
                        subStringIndex = absolutePath.IndexOf(mediaFolder);
                    }
                    else if (absolutePath.Contains(convertedFolder))
                    {
                        subStringIndex = absolutePath.IndexOf(convertedFolder);
                    }
                    else if (absolutePath.Contains(templateSymbol))
                    {
                        subStringIndex = absolutePath.IndexOf(templateSymbol);
                    }

                    // With no marker the index stays -1 and the method falls through to null.
                    if (subStringIndex > -1)
                    {
                        return absolutePath.Substring(subStringIndex);
                    }
                }
                else if (uri.Host.EndsWith("youtube.com") || uri.Host == CoreLocalMediaHostName)
                {
                    return uri.AbsolutePath;
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        public override bool IsLocalUrl(string url)
        {
            return url.IsLocalMediaUrl();
        }
    }
}
