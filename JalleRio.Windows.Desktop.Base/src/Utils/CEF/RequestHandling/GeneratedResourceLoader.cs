/*
 * An abstract loader for generated resources that both serves them to CEF by URL and copies them
 * into the media store. For URL requests, the subclass matches the URL with trailing question
 * marks removed, and the lookup is retried with the opposite http/https scheme.
 * LoadAndCopyResources reads the generated file under the executable directory for a media entity
 * and saves its bytes through the media store. Subclasses decide which URLs and media entities map
 * to which files.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling
{
    using System.IO;
    using System.Threading.Tasks;
    using Common.Interfaces.IO;
    using Common.Models;
    using Common.Utils;
    using Core.Interfaces;
    using Interfaces;
    using Models;
    using Xilium.CefGlue;

    /// <summary>
    /// Class for loading and copying generated resources, such as webfont 
    /// loaders. Should provide the relative paths of the generated resources, so they can be 
    /// read and copied to the relevant media location.
    /// </summary>
    public abstract class GeneratedResourceLoader : BaseResourceLoader, IGeneratedResourceLoader
    {
        private readonly IMediaStore mediaStore;

        private readonly IFileManager fileManager;

        public GeneratedResourceLoader(IMediaStore mediaStore, IFileManager fileManager)
        {
            this.mediaStore = mediaStore;
            this.fileManager = fileManager;
            this.BaseLocation = AssemblyHelper.GetExecutingAssemblyDirectoryPath();
        }

        protected string BaseLocation { get; }

        public override bool IsProcessingRequest(CefRequest request)
        {
            // TrimEnd removes every trailing '?', so ".../f.js??" is looked up as ".../f.js".
            var url = request.Url.TrimEnd('?');
            var httpUrl = url.StartsWith("https://") ? url.Remove(4, 1) : (url.StartsWith("http://") ? url.Insert(4, "s") : url);

            // The URL as requested is tried first; the swapped scheme is tried only when that
            // gives no file path.
            return (this.GetGeneratedResourceFilePath(url) ?? this.GetGeneratedResourceFilePath(httpUrl)) != null;
        }

        public override Task<CefRequestResponse> ProcessRequestAsync(CefRequest request)
        {
            var url = request.Url.TrimEnd('?');
            var httpUrl = url.StartsWith("https://") ? url.Remove(4, 1) : (url.StartsWith("http://") ? url.Insert(4, "s") : url);

            var content = this.GetGeneratedResourceFileContent(url) ?? this.GetGeneratedResourceFileContent(httpUrl);
            // The synchronous lookup is wrapped in a completed task; missing content gives a null
            // response.
            return Task.FromResult(content == null ? null : content.ToResponse());
        }

        public virtual async Task<byte[]> LoadAndCopyResources(MediaEntity mediaEntity, Lid lid)
        {
            string relativeMediaPath = this.GetGeneratedResourceFilePath(mediaEntity);
            // No mapped path returns null without reading any file or touching the media store.
            if (string.IsNullOrWhiteSpace(relativeMediaPath))
            {
                return null;
            }

            var mediaBytes = this.fileManager.ReadAllBytes(Path.Combine(this.BaseLocation, relativeMediaPath));
            if (mediaBytes.IsNullOrEmpty())
            {
                return null;
            }

            // The bytes are returned only after the media store has finished adding them.
            await this.mediaStore.AddLocalMediaBytes(lid, mediaBytes, mediaEntity);
            return mediaBytes;
        }

        public abstract string GetGeneratedResourceFilePath(MediaEntity mediaEntity);

        public abstract byte[] GetGeneratedResourceFileContent(string url);

        public abstract string GetGeneratedResourceFilePath(string url);
    }
}
