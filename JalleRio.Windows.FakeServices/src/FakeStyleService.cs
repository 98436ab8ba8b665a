/*
 * Fakes style downloads: the style list is always an empty JSON array, and the CSS download
 * returns null for any culture and id.
 */
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;

namespace JalleRio.Windows.FakeServices
{
    public class FakeStyleService : IStyleService
    {
        public Task<string> DownloadStyleListJson(CultureInfo currentCulture, CancellationToken token)
        {
            return Task.FromResult("[]");
        }

        public Task<string> DownloadStyleCss(CultureInfo currentCulture, int id, CancellationToken token)
        {
            return null;
        }
    }
}
