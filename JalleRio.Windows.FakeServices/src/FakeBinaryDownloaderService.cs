/*
 * Serves downloads from embedded resources instead of the network. A fixed table maps exact URLs
 * to resource names, and byte downloads return the mapped resource. Every media download overload
 * funnels into FakeDownloadMediaAsync. That method picks its behaviour from the current test user,
 * may copy template assets, writes the mapped or fallback resource to the target path through the
 * file manager, and reports success. Unmapped URLs still succeed, with nothing written or with a
 * one-byte placeholder.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.FakeServices
{

	public class FakeBinaryDownloaderService : IBinaryDownloaderService
	{
		private readonly IFileManager fileManager;

		/// <summary>
		/// Keys must match the requested URL exactly, scheme included. The http and https spellings
		/// of the same asset both point at one resource.
		/// </summary>
		private Dictionary<string, string> mappings = new Dictionary<string, string>
		{
			{ "https://s3.amazonaws.com/0103.static.lorvino.com/media/5/2/c/9a423f0a6ed97433aa423de8b83f36ad43562.png", "JalleRio.Windows.FakeServices.Prezis.Media.red.png" },
			{ "http://0103.static.lorvino.com.s3.amazonaws.com/media/5/2/c/9a423f0a6ed97433aa423de8b83f36ad43562.png", "JalleRio.Windows.FakeServices.Prezis.Media.red.png" },
			{ "https://s3.amazonaws.com/0103.static.lorvino.com/converted/a/7/5/f7f52f9372bd7b62c48476855adfa21b099d6.mp4", "JalleRio.Windows.FakeServices.Prezis.Media.bluecircle.mp4" },
			{ "http://0103.static.lorvino.com.s3.amazonaws.com/converted/a/7/5/f7f52f9372bd7b62c48476855adfa21b099d6.mp4", "JalleRio.Windows.FakeServices.Prezis.Media.bluecircle.mp4" },
			{ "http://search.lorvino.com/crossdomain.xml", "JalleRio.Windows.FakeServices.Flash.CrossDomain.search.lorvino.com.xml" },
			{ "https://objectlibrary.lorvino.com/crossdomain.xml", "JalleRio.Windows.FakeServices.Flash.CrossDomain.objectlibrary.lorvino.com.xml" },
			{ "https://object1_xml/", "JalleRio.Windows.FakeServices.Flash.PersonalLibrary.object1.xml" },
			{ "https://object1_thumbnail/", "JalleRio.Windows.FakeServices.Flash.PersonalLibrary.object1_thumb.png" },
			{ "https://object1/", "JalleRio.Windows.FakeServices.Flash.PersonalLibrary.object1_full.png" },
			{ "https://object2_xml/", "JalleRio.Windows.FakeServices.Flash.PersonalLibrary.object2.xml" },
			{ "https://object2_thumbnail/", "JalleRio.Windows.FakeServices.Flash.PersonalLibrary.object2_thumb.jpg" },
			{ "https://object2/", "JalleRio.Windows.FakeServices.Flash.PersonalLibrary.object2_full.jpg" },
			{ "https://s3.amazonaws.com/user_themes.lorvino.com/theme_thumbnail-8a09cf79-042a-4853-b38a-ad19a8d07244", "JalleRio.Windows.FakeServices.Flash.UserStyle.Thumbnail1.png" }
		};

		public FakeBinaryDownloaderService(IFileManager fileManager)
		{
			this.fileManager = fileManager;
		}

		/// <summary>
		/// A mapped URL returns the resource bytes; any other URL returns the one-byte array {1}.
		/// </summary>
		public async Task<byte[]> DownloadBytesAsync(string url)
		{
			if (mappings.TryGetValue(url, out string mappedFile))
			{
				return EmbeddedResourceHelper.GetResourceBytesOrDummy(mappedFile);
			}
			return await Task.FromResult(new byte[] { 1 });
		}

		/// <summary>
		/// This overload ignores the URL and token and returns an empty array, unlike the overload
		/// without a token.
		/// </summary>
		public Task<byte[]> DownloadBytesAsync(string url, CancellationToken token)
		{
			return Task.FromResult(new byte[0]);
		}

		public Task<byte[]> DownloadBytesAndSaveAsync(string destinationPath, string url)
		{
			return Task.FromResult(new byte[0]);
		}

		public async Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath)
		{
			return await FakeDownloadMediaAsync(url, filePath, CancellationToken.None);
		}

		/// <summary>
		/// The steps run in order and do not stop early. A URL that contains the preview path and
		/// is also in the table first gets the fallback thumbnail, which the mapped resource then
		/// overwrites. Only the retry user can get Failed; every other path returns Success even if
		/// nothing was written.
		/// </summary>
		private async Task<MediaDownloadResult> FakeDownloadMediaAsync(string url, string filePath, CancellationToken token)
		{
			if (TestUsers.I.CurrentUser == "pitch-template")
			{
				if (url.EndsWith("template.xml") || url.EndsWith("thumbnail.png") || url.EndsWith("themethumbnail.png"))
				{
					// This ten-second delay ignores the token, so cancelling does not shorten it.
					await Task.Delay(10000);
				}
			}
			else if (TestUsers.I.CurrentUser == "pitch-template-with-org-templates" || TestUsers.I.CurrentUser == "pitch-template-with-org-templates-retry")
			{
				// For the retry user, the download fails only while FakeTemplateService's counter
				// equals 2; at any other count it proceeds like the other org-templates user.
				if (TestUsers.I.CurrentUser == "pitch-template-with-org-templates-retry" && FakeTemplateService.GettingTemplatesJsonCounter == 2)
				{
					return await Task.FromResult(MediaDownloadResult.Failed);
				}
				await FakeTemplateAssetDownload(url, filePath, token);
			}

			if (url.Contains(@"static.lorvino.com/preview"))
			{
				await fileManager.WriteFileAsync(filePath, EmbeddedResourceHelper.GetResourceBytesOrDummy("JalleRio.Windows.FakeServices.Thumbnails.fallbackPitchThumbnail.png"));
			}
			if (mappings.TryGetValue(url, out string mappedFile))
			{
				await fileManager.WriteFileAsync(filePath, EmbeddedResourceHelper.GetResourceBytesOrDummy(mappedFile));
			}

			return await Task.FromResult(MediaDownloadResult.Success);
		}

		private async Task FakeTemplateAssetDownload(string url, string filePath, CancellationToken token)
		{
			// Matches a backslash-separated local path of the form
			// ...\Templates\<name>\media\<rest>. Because the earlier groups are greedy, group 3 is
			// whatever follows the last media segment.
			var regex = new System.Text.RegularExpressions.Regex(@"(.*)LorvinoPitch\\Templates\\(.*)\\media\\(.*)", System.Text.RegularExpressions.RegexOptions.Compiled);

			if (url.StartsWith("https://next-templates.lorvino.com/"))
			{
				string path = url.Substring("https://next-templates.lorvino.com/".Length);
				// The remote path becomes a resource name by turning slashes into dots and hyphens
				// into underscores. For example, abc-1/template.xml becomes
				// PitchTemplates.abc_1.template.xml under the FakeServices namespace.
				var byteArray = EmbeddedResourceHelper.GetResourceBytesOrDummy("JalleRio.Windows.FakeServices.PitchTemplates." + path.Replace("/", ".").Replace("-", "_"));
				if (!byteArray.IsNullOrEmpty())
				{
					fileManager.WriteFile(filePath, byteArray);
				}
			}
			else
			{
				// Other URLs are resolved from the destination file path, not from the URL.
				var match = regex.Match(filePath);
				if (match.Success)
				{
					string path = match.Groups[3].Value;
					// Group 3 is appended unchanged. For example, a file path ending in
					// Templates\t1\media\img.png reads the resource PitchTemplates.media.img.png;
					// deeper folders keep their backslashes in the name.
					var byteArray = EmbeddedResourceHelper.GetResourceBytesOrDummy("JalleRio.Windows.FakeServices.PitchTemplates.media." + path);
					if (!byteArray.IsNullOrEmpty())
					{
						fileManager.WriteFile(filePath, byteArray);
					}

					// without this delay granularly, there's chance of the thumbnail not being extracted,
					// because no time elapsed between writing the file and using it for further work
					await Task.Delay(100, token);
				}
			}
		}

		public async Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath, CancellationToken token,
			bool allowThrowingExceptions = false)
		{
			return await FakeDownloadMediaAsync(url, filePath, token);
		}

		/// <summary>
		/// The observer and useTemporaryFile are ignored, so no progress is ever reported.
		/// </summary>
		public async Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath, CancellationToken token,
			System.Action<DownloadProgress> observer, bool useTemporaryFile)
		{
			return await FakeDownloadMediaAsync(url, filePath, token);
		}

		public Task<string> DownloadStringAsync(string url, CancellationToken token)
		{
			// Returns the literal text "empty" for any URL.
			return Task.FromResult("empty");
		}

		public async Task<MediaDownloadResult> DownloadMediaAsync(DownloadArgs arguments)
		{
			return await FakeDownloadMediaAsync(arguments.Url, arguments.DownloadFilePath, arguments.CancellationToken);
		}
	}
}
