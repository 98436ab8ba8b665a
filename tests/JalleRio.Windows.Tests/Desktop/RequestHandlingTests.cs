/*
 * Exercises three parts of the desktop browser layer. The JS dialog handler of LorvinoCefClient is
 * reached through reflection. A resource loader answers requests through ordered URL mappings
 * backed by actions, embedded resources or files beside the test assembly. Multipart form fields
 * and an uploaded file are read from CEF post data. Requests are built directly as CefRequest
 * objects, and response bodies are decoded as UTF-8 so they can be compared with strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using Moq;
using Xilium.CefGlue;
using Xunit;

namespace JalleRio.Windows.Tests.Desktop
{
    public class RequestHandlingTests
    {
        /// <summary>
        /// Embedded resources come from the entry assembly, which under the test host is not ours:
        /// this one holds a single text resource that starts with a UTF-8 byte order mark.
        /// </summary>
        private class EmbeddedResources : IEmbeddedResourceManager
        {
            /// <summary>
            /// Holds the last path passed to ReadBinaryResourceFile, and ReadResourceFile answers
            /// only for that path, so text is returned only after the binary read for the same
            /// resource.
            /// </summary>
            public string RequestedPath;

            public string ReadResourceFile(string relativePath) => relativePath == RequestedPath ? "body{}" : null;

            public byte[] ReadBinaryResourceFile(string relativePath)
            {
                RequestedPath = relativePath;
                return new byte[] { 239, 187, 191 }.Concat(Encoding.UTF8.GetBytes("body{}")).ToArray();
            }
        }

        private class EditorLoader : BaseResourceLoaderWithUrlMapping
        {
            public EditorLoader(ICefRequestResponseFactory factory) : base(factory)
            {
            }

            /// <summary>
            /// The mappings are tried in array order and the first match answers, so the prefix
            /// mapping shadows the partial mapping for URLs that match both.
            /// </summary>
            protected override UrlMappingBase[] CreateOrderedUrlMappings() => new UrlMappingBase[]
            {
                new ExactUrlActionMapping("https://lorvino.com/fullscreen/enter/", _ => "exact".ToResponse()),
                new RegexUrlResourceMapping(@"\/css\/([^\/]+)\.css$", "flash.css.{0}.css", ResourceType.EmbeddedResource),
                new RegexUrlResourceMapping(@"\/assets\/([^\/]+)$", "{0}", ResourceType.RelativeFilePath),
                new StartsWithUrlActionMapping("https://cdn.example/", _ => "prefix".ToResponse()),
                new PartialUrlActionMapping("cdn.example/fonts", _ => "partial".ToResponse()),
            };
        }

        private class DialogCallback : CefJSDialogCallback
        {
            /// <summary>
            /// Holds the success flag of each Continue call in order, so the test can see whether
            /// the handler answered the page and how.
            /// </summary>
            public readonly List<bool> Answers = new List<bool>();

            public override void Continue(bool success, string userInput) => Answers.Add(success);
        }

        private static CefRequest Request(string url) => new CefRequest { Url = url, Method = "GET" };

        private static string Body(CefRequestResponse response) => Encoding.UTF8.GetString(response.ResponseData);

        [Fact]
        public void PageAlertsShowInTheAppsDialogWhileConfirmAndPromptAreLeftToChromium()
        {
            var dialogs = new Mock<IDialogDisplayer>();
            // Only the dialog displayer and the window id are given; the test exercises the dialog
            // path alone and leaves the other dependencies null.
            var client = new LorvinoCefClient(null, null, null, null, dialogs.Object, null, WindowId.MainWindow);
            // Both GetJSDialogHandler and OnJSDialog are non-public, so they are reached through
            // reflection.
            var handler = typeof(LorvinoCefClient).GetMethod("GetJSDialogHandler", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, null);
            var onJSDialog = handler.GetType().GetMethod("OnJSDialog", BindingFlags.NonPublic | BindingFlags.Instance);
            var callback = new DialogCallback();
            // Arguments in order: no browser, the origin URL, the dialog type, the message
            // "Sure?", an empty default prompt text, the callback and a final null. The boxed bool
            // that OnJSDialog returns is passed back.
            object Show(CefJSDialogType type) => onJSDialog.Invoke(handler, new object[] { null, "https://lorvino.com/", type, "Sure?", "", callback, null });

            // Both calls return false and leave the callback untouched, so confirm and prompt are
            // not handled by the app.
            Assert.Equal(new object[] { false, false }, new[] { Show(CefJSDialogType.Confirm), Show(CefJSDialogType.Prompt) });
            Assert.Empty(callback.Answers);
            dialogs.Verify(d => d.ShowCefBrowserMessage(It.IsAny<WindowId>(), It.IsAny<string>()), Times.Never);

            // An alert returns true, is shown in the main window with its message, and is answered
            // once with success.
            Assert.Equal(true, Show(CefJSDialogType.Alert));
            dialogs.Verify(d => d.ShowCefBrowserMessage(WindowId.MainWindow, "Sure?"));
            Assert.Equal(new[] { true }, callback.Answers);
        }

        [Fact]
        public void FirstMatchingMappingAnswersAndResourcesComeFromEmbeddedAndDisk()
        {
            var embedded = new EmbeddedResources();
            // The real request and response factory runs over a caching file manager and the
            // embedded-resource double, so files and resources go through the real lookup.
            var loader = new EditorLoader(new CefRequestResponseFactory(new CachingFileManager(new FileManager(null, null)), embedded));

            // Exact matching ignores case and a trailing '?' on the request.
            Assert.Equal("exact", Body(loader.ProcessRequestAsync(Request("HTTPS://lorvino.com/fullscreen/enter?")).Result));
            // The prefix mapping stands before the partial one that matches too.
            Assert.Equal("prefix", Body(loader.ProcessRequestAsync(Request("https://cdn.example/fonts/a.keg")).Result));

            // A text resource starting with a byte order mark is read again as text.
            Assert.Equal("body{}", Body(loader.ProcessRequestAsync(Request("https://lorvino.com/static/css/editor.css")).Result));
            Assert.Equal("Assets.Editor.flash.css.editor.css", embedded.RequestedPath);

            // A name unique to each run, so the file cannot clash with another run's file; the
            // finally block removes it even if the assertion fails.
            var fileName = "desktop-test-" + Guid.NewGuid().ToString("N") + ".json";
            var filePath = Path.Combine(AssemblyHelper.GetExecutingAssemblyDirectoryPath(), fileName);
            File.WriteAllText(filePath, "{\"a\":1}");
            try
            {
                Assert.Equal("{\"a\":1}", Body(loader.ProcessRequestAsync(Request("https://lorvino.com/assets/" + fileName)).Result));
            }
            finally
            {
                File.Delete(filePath);
            }

            // When no mapping matches, the loader does not claim the request and answers it with
            // null.
            Assert.False(loader.IsProcessingRequest(Request("https://other.example/")));
            Assert.Null(loader.ProcessRequestAsync(Request("https://other.example/")).Result);

            loader.Dispose();
            // After Dispose, a URL that matched before is no longer claimed.
            Assert.False(loader.IsProcessingRequest(Request("https://cdn.example/fonts/a.keg")));
        }

        /// <summary>
        /// Builds a multipart body with the boundary "----B1": a numeric field "lorvino_id", a
        /// field "flag" and a file part named "upload", split into three post data elements with
        /// the file bytes in the middle one.
        /// </summary>
        private static CefPostData MultipartBody(byte[] file)
        {
            var head = "------B1\r\nContent-Disposition: form-data; name=\"lorvino_id\"\r\n\r\n42\r\n" +
                       "------B1\r\nContent-Disposition: form-data; name=\"flag\"\r\n\r\n0\r\n" +
                       "------B1\r\nContent-Disposition: form-data; name=\"upload\"; filename=\"a.png\"\r\nContent-Type: image/png\r\n\r\n";
            var tail = "\r\n------B1--\r\n";

            // The browser hands the body over in several elements; they are read as one.
            var postData = new CefPostData();
            foreach (var part in new[] { Encoding.ASCII.GetBytes(head), file, Encoding.ASCII.GetBytes(tail) })
            {
                var element = new CefPostDataElement();
                element.SetToBytes(part);
                postData.Add(element);
            }
            return postData;
        }

        [Fact]
        public void MultipartFieldsAndTheUploadedFileAreReadFromThePostData()
        {
            // The bytes include 0 and 255, so equality shows they come back as raw binary and are
            // not altered by any text conversion.
            var file = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 255 };
            var postData = MultipartBody(file);

            // "42" is read both as an int and as a string.
            Assert.Equal(42, postData.GetParamAsInt("lorvino_id"));
            Assert.Equal("42", postData.GetParamAsString("lorvino_id"));
            // The value "0" reads as false.
            Assert.False(postData.GetParamAsBool("flag"));
            Assert.Null(postData.GetParamAsString("missing"));
            // Missing names, and the file part that has no numeric value, give null instead of
            // throwing.
            Assert.Null(postData.GetParamAsInt("upload"));

            // The upload reader returns exactly the middle element's bytes, answers null for
            // absent post data, and post data without elements has null content.
            Assert.Equal(file, new ContentFromMultipartUpload().Get(postData));
            Assert.Null(new ContentFromMultipartUpload().Get(null));
            Assert.Null(new CefPostData().GetPostDataContent());
        }
    }
}
