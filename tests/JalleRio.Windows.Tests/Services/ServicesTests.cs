/*
 * Drives the client services end to end against an in-process WebApiStandIn. The constructor
 * builds real logging and a StandInRequestFactory whose handler chain ends in that server,
 * registers one account on it and wraps the factory in a FluentHttpClient. Preferences is a mock
 * whose SessionData keeps whatever is assigned, so a session that LogInAsync stores there is what
 * the services find afterwards. Each test then calls one service and checks both its result and
 * the server's recorded state: token counts, the last response, and the current auth cookie of a
 * session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Logging;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Services.Services;
using JalleRio.Windows.Services.Services.Core;
using Moq;
using Xunit;

namespace JalleRio.Windows.Tests.Services
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts with a fresh server,
    /// preferences mock and client and shares no state with the others.
    /// </summary>
    public class ServicesTests
    {
        /// <summary>
        /// Holds the session the services act under; the constructor's SetupProperty makes
        /// SessionData keep the last value assigned.
        /// </summary>
        private readonly Mock<IPreferencesDataStorage> preferences = new Mock<IPreferencesDataStorage>();
        /// <summary>
        /// Only the update download test configures these two mocks; elsewhere they answer with Moq
        /// defaults.
        /// </summary>
        private readonly Mock<IFileManager> fileManager = new Mock<IFileManager>();
        private readonly Mock<IUserStoragePathProvider> storagePaths = new Mock<IUserStoragePathProvider>();
        private readonly SerializationHelper serialization = new SerializationHelper();
        private readonly StructuredLogging logging;
        private readonly WebApiStandIn server;
        private readonly FluentHttpClient client;
        /// <summary>
        /// The only account the server knows. Because CanComment is false, the server reports its
        /// licence as Standard with commenting off, which the login test checks.
        /// </summary>
        private readonly WebApiStandIn.Account anna = new WebApiStandIn.Account { Id = 42, UserName = "anna", Password = "s3cret", Email = "anna@example.org", FirstName = "Anna", LastName = "Kis", ValidUntil = "2031-05-01", CanComment = false };

        public ServicesTests()
        {
            // The connection checker always reports online, and its status stream never emits.
            var online = new Mock<IConnectionHealthChecker>();
            online.Setup(c => c.IsOnline).Returns(true);
            online.Setup(c => c.StatusChanged).Returns(Observable.Never<bool>());
            // Without this, an assignment to SessionData would be dropped and the property would
            // keep returning null.
            preferences.SetupProperty(p => p.SessionData);
            var loggingManager = new LoggingManager();
            loggingManager.Initialize(Mock.Of<ILogger>(), new PlatformInformation(), online.Object, preferences.Object);
            // A fresh random CSRF token for each test instance.
            var csrf = Mock.Of<ICsrfTokenProvider>(c => c.CsrfToken == Guid.NewGuid().ToString("N"));
            var cookieParser = new Mock<IRequestHeaderCookieParser>();
            // Splits a Cookie header on ';' and then on '='. For example, "a=1; b=2" gives the
            // cookies a=1 and b=2, each name and value trimmed.
            cookieParser.Setup(p => p.Parse(It.IsAny<string>())).Returns((string header) =>
                header.Split(';').Select(c => c.Split('=')).Select(c => new Cookie(c[0].Trim(), c[1].Trim())));
            logging = new StructuredLogging(loggingManager);
            // The same always-online checker is given to the service token store and to the
            // factory.
            var factory = new StandInRequestFactory(logging, serialization, csrf, new ServiceTokenStore(online.Object),
                preferences.Object, online.Object, fileManager.Object, storagePaths.Object, Mock.Of<IMediaUploadUtility>(), Mock.Of<IUrlRewriter>(), cookieParser.Object);
            // The factory sets Server when it creates its client adapter; reading it here relies
            // on that having happened during construction.
            server = factory.Server;
            server.Accounts.Add(anna);
            client = new FluentHttpClient(factory);
        }

        /// <summary>
        /// Logs in with the account's credentials and stores the session in preferences, so
        /// services called afterwards act as that user.
        /// </summary>
        private async Task<SessionData> LogInAsync(WebApiStandIn.Account account)
        {
            var session = await new UserService(client, serialization, logging).LoginWithUserNameAndPasswordAsync(account.UserName, account.Password);
            preferences.Object.SessionData = session;
            return session;
        }

        [Fact]
        public async Task LoginTakesTheSessionFromSetCookieAndTheAccountCarriesItsLicence()
        {
            var users = new UserService(client, serialization, logging);
            var session = await users.LoginWithUserNameAndPasswordAsync("anna", "s3cret");

            Assert.True(session.IsValidLoggedInSession());
            // The server maps each session id to its current auth value, so equality shows the
            // session took the auth cookie from the login answer's Set-Cookie headers.
            Assert.Equal(server.CurrentAuthOf(session.AuthSessionId), session.LorvinoAuth);
            // A wrong password gets 401 from the server, and the service turns that into
            // EnsureSuccessStatusCodeException.
            await Assert.ThrowsAsync<EnsureSuccessStatusCodeException>(() => users.LoginWithUserNameAndPasswordAsync("anna", "wrong"));
            // The refused answer is not handed to anyone, so it is disposed.
            await Assert.ThrowsAsync<ObjectDisposedException>(() => server.LastResponse.Content.ReadAsStringAsync());

            // The selector picks which licence block of the account counts as the effective one;
            // here it is the pitch block.
            var account = await users.GetAccountForCurrentUserAsync(session, a => a.Pitch);
            Assert.Equal((42, "anna@example.org", "Anna"), (account.UserId.IntegerValue, account.Email, account.FirstName));
            Assert.Same(account.Pitch, account.EffectiveLicenseInformation);
            Assert.False(account.Pitch.Features.IsCommentingEnabled);
            // The server sends only the bare date, so this expected value shows the service
            // extends it to the last millisecond of that day.
            Assert.Equal("2031-05-01 23:59:59.999000", account.Pitch.ValidUntil);
            // The raw JSON is kept on the account. The licence name is Standard because the
            // account's CanComment is false.
            Assert.Contains("\"license_name\": \"Standard\"", account.UserAccountJson);
            // An unknown auth value gets 401 NOT_AUTHENTICATED from the server, and the service
            // answers with null rather than throwing.
            Assert.Null(await users.GetAccountForCurrentUserAsync(new SessionData("none", "none"), a => a.Pitch));
        }

        [Fact]
        public async Task ServiceTokenIsFetchedOnceCachedAndSentAsAuthorization()
        {
            var styles = new UserStyleService(client);
            // While logged out, the token request is refused with 401, and the list comes back
            // empty rather than failing.
            Assert.Empty((await styles.DownloadUserStylesListAsync()).UserThemes);

            await LogInAsync(anna);
            Assert.Equal("Board", (await styles.CreateNewUserStyleAsync(new Dictionary<string, string> { ["name"] = "Board" })).UserThemes.Single().Name);
            // After login, the list is fetched twice so that the token count below can show
            // whether the token was reused.
            await styles.DownloadUserStylesListAsync();
            var listed = await styles.DownloadUserStylesListAsync();

            Assert.Equal(new[] { "Board" }, listed.UserThemes.Select(t => t.Name));
            // The token refused while logged out is not cached; the one fetched after serves both lists.
            Assert.Equal(1, server.TokenRequests["https://service.example/api/token/themeservice/list/"]);
            Assert.Equal(1, server.TokenRequests["https://service.example/api/token/themeservice/create/"]);
        }

        [Fact]
        public async Task LorvinoXmlUploadedThroughWriteTokenDownloadsThroughReadToken()
        {
            await LogInAsync(anna);
            var processor = new Mock<ILorvinoXmlProcessor>();
            // The processor mock wraps whatever RTF it is given; the upload and download checked
            // here do not depend on it.
            processor.Setup(p => p.CreateFromRtfWithExceptionsAsync(It.IsAny<string>())).Returns((string rtf) => Task.FromResult(new LorvinoXml(rtf, 0, null)));
            var xmlService = new LorvinoXmlService(client, processor.Object, serialization);
            var oid = new Oid("pqx7vlbrjs5e");
            const string xml = "<lorvino version=\"2\"><path><array><flyToOverview/></array></path></lorvino>";
            // The XML is zlib-compressed and then Base64-encoded, which matches the form field
            // that the server's storage write decodes.
            var zipped = Convert.ToBase64String(Ionic.Zlib.ZlibStream.CompressString(xml));

            var first = await xmlService.UploadLorvinoXmlAsync(oid, zipped);
            // The server ignores the version sent and stores the old version plus one, so the
            // first write gives 1 and this one gives 2.
            var second = await xmlService.UploadLorvinoXmlWithVersionAsync(oid, first.Content.Version, zipped, CancellationToken.None);

            Assert.Equal((true, 1u, 2u), (first.Content.IsSucceeded, first.Content.Version, second.Content.Version));
            // The download reads the stored zipped bytes, and the service inflates them back to
            // the exact XML.
            Assert.Equal(xml, (await xmlService.DownloadLorvinoXmlWithExceptionsAsync(oid, CancellationToken.None)).Xml);
            // The server answers 404 for an oid with nothing stored, and the service reports that
            // as InvalidDataException.
            await Assert.ThrowsAsync<InvalidDataException>(() => xmlService.DownloadLorvinoXmlWithExceptionsAsync(new Oid("missing"), CancellationToken.None));
        }

        [Fact]
        public async Task RedirectToAuthUrlRenewsTheSessionOrEndsIt()
        {
            var session = await LogInAsync(anna);
            // Marks the current auth value as stale. The next request to the auth host is then
            // redirected to the renewal path.
            server.MakeStale(session.LorvinoAuth);
            var forward = new ForwardService(client);
            const string url = "https://lorvino.com/api/v1/prezilink/?lorvino_oid=pqx7vlbrjs5e";

            // The expected chain is: the page redirects to the renewal path, the renewal sets a
            // new auth cookie and redirects back, and the retried page answers 200 with JSON
            // naming the owner.
            var response = await forward.GetResponseAsync(url, HttpMethod.Get);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("\"owner\": \"anna\"", System.Text.Encoding.UTF8.GetString(response.Response));
            // The renewed session is written back to preferences. Its auth value is new and is the
            // one the server now holds for the same session id.
            var renewed = preferences.Object.SessionData;
            Assert.NotEqual(session.LorvinoAuth, renewed.LorvinoAuth);
            Assert.Equal(server.CurrentAuthOf(session.AuthSessionId), renewed.LorvinoAuth);

            // Revoking removes the session id's mapping, so the renewal can only set a logged-out
            // cookie. The service is then expected to end with 503.
            server.MakeStale(renewed.LorvinoAuth, revoke: true);
            Assert.Equal(HttpStatusCode.ServiceUnavailable, (await forward.GetResponseAsync(url, HttpMethod.Get)).StatusCode);
        }

        [Fact]
        public async Task UpdateDownloadReportsProgressAndReplacesTheFileAtTheEnd()
        {
            var target = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".exe");
            // The download goes to this temporary file first and is moved to the target only at
            // the end.
            var temp = Path.GetTempFileName();
            storagePaths.Setup(p => p.GetTemporaryFile()).Returns(() => Mock.Of<ITemporaryFile>(t => t.FilePath == temp));
            fileManager.Setup(f => f.CreateFileWithExceptions(It.IsAny<string>())).Returns((string path) => File.Create(path));
            // The move is set up only for this exact pair of paths with overwrite set to true. Any
            // other arguments would leave the file where it is.
            fileManager.Setup(f => f.MoveFileWithExceptions(temp, target, true)).Callback(() => File.Move(temp, target));
            // 5 × 1024 × 1024 / 2 = 2,621,440 bytes, which is 2.5 MiB. The fixed seed makes the
            // content the same on every run.
            var bytes = new byte[5 * 1024 * 1024 / 2];
            new Random(1).NextBytes(bytes);
            // Entries in Files are served without any login, which is why this test never logs in.
            server.Files["https://desktopassets.example/updates/NorbeTia-7.2.exe"] = bytes;
            var updates = new CoreUpdateService(client);

            var progress = await updates.DownloadAsync("https://desktopassets.example/updates/NorbeTia-7.2.exe", target, CancellationToken.None).ToList();

            // The expected values fit a report after each 1 MiB: 1 / 2.5 = 40 %, 2 / 2.5 = 80 %,
            // and then 100 at the end.
            Assert.Equal(new[] { 0d, 40, 80, 100 }, progress.Select(p => p.ProgressValue));
            Assert.All(progress, p => Assert.Equal(bytes.Length, p.TotalFileSizeInBytes));
            Assert.Equal(bytes, File.ReadAllBytes(target));
            // This file is not in Files, so the request falls through to the login check. The
            // logged-out request gets 401, which the service raises as
            // EnsureSuccessStatusCodeException.
            await Assert.ThrowsAsync<EnsureSuccessStatusCodeException>(async () => await updates.DownloadAsync("https://desktopassets.example/updates/none.exe", target, CancellationToken.None).ToList());
            File.Delete(target);
        }
    }
}
