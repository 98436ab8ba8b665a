/*
 * Reports every font download as successful without fetching or writing anything, whatever folder,
 * font name or token is passed.
 */
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
	public class FakeFontDownloaderService : IFontDownloaderService
	{
		public async Task<MediaDownloadResult> DownloadAndSaveFontAsync(string fontsFolderPath, string fontName, CancellationToken cancellationToken)
		{
			return await Task.FromResult(MediaDownloadResult.Success);
		}
	}
}
