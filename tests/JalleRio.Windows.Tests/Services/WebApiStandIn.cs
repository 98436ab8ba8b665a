/*
 * Answers HTTP requests in process by playing the web API. It holds accounts, login sessions (auth
 * value to account, and session id to its current auth value), service token grants, zipped
 * documents with versions, themes per account, sharing records and a presentation list.
 * AnswerAsync routes each request by host, path and method, and the order of its steps matters.
 * CSRF is checked first, then the auth host, then raw files and login, which need no session;
 * anything else without a known auth cookie gets 401. Tokens from IssueToken become grants that
 * the storage and meeting routes match against URL and method. StandInRequestFactory splices the
 * handler in at the end of the factory's HttpClient handler chain by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Services.Adapters;
using JalleRio.Windows.Services.Fluent;
using Newtonsoft.Json.Linq;

namespace JalleRio.Windows.Tests.Services
{
    /// <summary>
    /// Test stand-in for the product's web API (which cannot be had here), answering in this process
    /// as the innermost handler of the factory's chain, in place of the platform HttpClientHandler.
    /// Every answer is computed from the request (method, URL, cookies, headers, body) and the
    /// accounts, sessions, tokens and stored documents it holds.
    /// </summary>
    public class WebApiStandIn : HttpMessageHandler
    {
        /// <summary>
        /// A registered user. Login matches UserName and Password, sharing matches Email, and
        /// CanComment sets the licence name and the roles the user may grant.
        /// </summary>
        public class Account
        {
            public int Id;
            public string UserName, Password, Email, FirstName, LastName, ValidUntil;
            public bool CanComment;
        }

        /// <summary>
        /// What one service token allows: a single HTTP method on a single storage URL, acting for
        /// a single account.
        /// </summary>
        private class Grant
        {
            public HttpMethod Method;
            public string Url;
            public Account Account;
        }

        public readonly List<Account> Accounts = new List<Account>();
        /// <summary>
        /// Raw bytes keyed by URL without its query. They are served before any login check, so no
        /// session is needed.
        /// </summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>Token requests received, by token URL.</summary>
        public readonly Dictionary<string, int> TokenRequests = new Dictionary<string, int>();
        /// <summary>
        /// Maps an auth cookie value to its account. Entries are only ever added, so an old auth
        /// value still resolves to its account, and staleness is tracked separately.
        /// </summary>
        private readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        /// <summary>
        /// Maps a session id to the auth value currently valid for it. Renewal replaces the entry
        /// and revocation removes it.
        /// </summary>
        private readonly Dictionary<string, string> authBySession = new Dictionary<string, string>();
        /// <summary>
        /// Auth values that make the auth host redirect to renewal. They stay listed even after a
        /// renewal has issued a new value.
        /// </summary>
        private readonly HashSet<string> staleAuths = new HashSet<string>();
        /// <summary>
        /// Keyed by the whole Authorization header value ("Token " plus a GUID). Grants are never
        /// removed, so a token can be used any number of times.
        /// </summary>
        private readonly Dictionary<string, Grant> grants = new Dictionary<string, Grant>();
        /// <summary>
        /// Maps an oid to its zipped document and version. A first write gives version 1, and each
        /// later write adds 1.
        /// </summary>
        private readonly Dictionary<string, (byte[] Zipped, uint Version)> storage = new Dictionary<string, (byte[], uint)>();
        /// <summary>
        /// Theme lists by account id. A list is created empty the first time the account's token is
        /// used.
        /// </summary>
        private readonly Dictionary<int, List<JObject>> styles = new Dictionary<int, List<JObject>>();

        /// <summary>The auth cookie is due for renewal; a revoked session is renewed as logged out.</summary>
        public void MakeStale(string lorvinoAuth, bool revoke = false)
        {
            staleAuths.Add(lorvinoAuth);
            if (revoke)
            {
                // Single requires the auth value to be the current one of exactly one session;
                // otherwise it throws.
                authBySession.Remove(authBySession.Single(p => p.Value == lorvinoAuth).Key);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown or revoked session id.
        /// </summary>
        public string CurrentAuthOf(string authSessionId) => authBySession[authSessionId];

        /// <summary>
        /// The last response handed out. Tests keep it so they can inspect it after the client has
        /// finished with it.
        /// </summary>
        public HttpResponseMessage LastResponse { get; private set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await AnswerAsync(request);
            // Linking the answer to its request, as the platform handler does, lets code that
            // reads response.RequestMessage see the request.
            response.RequestMessage = request;
            // Like the platform handler, every response has a body, if an empty one.
            response.Content = response.Content ?? new ByteArrayContent(new byte[0]);
            return LastResponse = response;
        }

        private async Task<HttpResponseMessage> AnswerAsync(HttpRequestMessage request)
        {
            var uri = request.RequestUri;
            var path = uri.AbsolutePath;
            // Cookies from all Cookie headers, by name. When a name repeats, the first value wins.
            var cookies = request.Headers.GetCookies().SelectMany(c => c.Cookies).GroupBy(c => c.Name).ToDictionary(g => g.Key, g => g.First().Value);
            // auth holds the cookie value even when no account matches it, and is null when there
            // is no such cookie. The renewal logic needs that value.
            var user = cookies.TryGetValue("lorvino-auth", out var auth) && sessions.TryGetValue(auth, out var a) ? a : null;
            // Double-submit CSRF check on every unsafe method, as a Django service does.
            if (request.Method != HttpMethod.Get && request.Method != HttpMethod.Head
                && (!request.Headers.TryGetValues("X-CSRFToken", out var csrf) || !cookies.TryGetValue("csrftoken", out var csrfCookie) || csrf.Single() != csrfCookie))
            {
                // Any method other than GET or HEAD must send an X-CSRFToken header equal to the
                // csrftoken cookie. A missing header, a missing cookie or a mismatch all get 403.
                return Json(HttpStatusCode.Forbidden, new JObject { ["code"] = "CSRF_FAILED" });
            }

            // The auth host is handled before the login check because it redirects logged-out
            // users itself rather than answering 401.
            if (uri.Host == "lorvino.com")
            {
                return AnswerLorvinoCom(uri, cookies, user, auth);
            }

            if (Files.TryGetValue(uri.GetLeftPart(UriPartial.Path), out var file))
            {
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(file) };
            }

            if (path == "/api/v2/auth/login/" && request.Method == HttpMethod.Post)
            {
                // Login reads the username and password fields of the form body.
                var form = await request.Content.ReadAsFormDataAsync();
                var account = Accounts.SingleOrDefault(u => u.UserName == form["username"] && u.Password == form["password"]);
                if (account == null)
                {
                    return Json(HttpStatusCode.Unauthorized, new JObject { ["status"] = "ERROR" });
                }

                // Every successful login starts a new session id with its own first auth value.
                var sessionId = Guid.NewGuid().ToString("N");
                var response = Json(HttpStatusCode.OK, new JObject { ["status"] = "OK" });
                SetSessionCookies(response, sessionId, NewAuth(sessionId, account));
                return response;
            }

            // From here on, every route needs an auth cookie that maps to an account.
            if (user == null)
            {
                return Json(HttpStatusCode.Unauthorized, new JObject { ["code"] = "NOT_AUTHENTICATED" });
            }

            if (path == "/api/desktop/license/json/")
            {
                return Json(HttpStatusCode.OK, AccountJson(user));
            }

            if (uri.Host == "service.example" && path.Contains("/token/"))
            {
                return IssueToken(uri, user);
            }

            // Upload-related routes answer here first; null means the request is not one of them.
            if (await AnswerUploadAsync(request, uri, path) is HttpResponseMessage upload)
            {
                return upload;
            }

            // Storage requests are answered only with a matching token; see AnswerWithTokenAsync.
            if (uri.Host == "storage.service.example")
            {
                return await AnswerWithTokenAsync(request, path);
            }

            // The invitee is found by e-mail. Any permission other than "editor" needs a caller
            // whose CanComment is true, so the registered account asking for a different role gets
            // 400.
            var share = System.Text.RegularExpressions.Regex.Match(path, "^/api/v1/share/([^/]+)/permissions/$");
            if (share.Success && request.Method == HttpMethod.Put)
            {
                var body = JObject.Parse(await request.Content.ReadAsStringAsync());
                var invited = Accounts.SingleOrDefault(u => u.Email == (string)body["email"]);
                if (invited == null)
                {
                    return Json(HttpStatusCode.NotFound, new JObject { ["code"] = "USER_NOT_FOUND" });
                }

                if ((string)body["permission"] != "editor" && !user.CanComment)
                {
                    return Json(HttpStatusCode.BadRequest, new JObject { ["code"] = "REQUESTED_ROLE_NOT_SUPPORTED_BY_LICENSE" });
                }

                // The answer is a one-element array describing the invitee.
                return Json(HttpStatusCode.OK, new JArray(new JObject { ["email"] = invited.Email, ["first_name"] = invited.FirstName, ["last_name"] = invited.LastName }));
            }

            if (uri.Host == "www.slides.example" && path.StartsWith("/api/presentations/"))
            {
                return await AnswerSharingAsync(request, path, user);
            }

            if (uri.Host == "slides.example" && path == "/api/v4/presentation/" && request.Method == HttpMethod.Get)
            {
                return ListPresentations(uri, user);
            }

            // Anything not routed above is answered with an empty 404.
            return new HttpResponseMessage(HttpStatusCode.NotFound);
        }

        /// <summary>
        /// The sharing of one presentation: the first user to ask about it owns it; the others are
        /// invited by e-mail address, each with the permission list sent ("1" edits, "2" views).
        /// </summary>
        public class Sharing
        {
            /// <summary>
            /// The first user to ask about the oid becomes its owner.
            /// </summary>
            public Account Owner;
            public string Privacy = "private";
            public bool Copyright;
            /// <summary>
            /// Maps an invitee's e-mail to the permission list sent for them; "1" means editor and
            /// anything else means viewer.
            /// </summary>
            public readonly Dictionary<string, string> Invited = new Dictionary<string, string>();
        }

        /// <summary>Sharing by presentation oid.</summary>
        public readonly Dictionary<string, Sharing> Sharings = new Dictionary<string, Sharing>();

        /// <summary>
        /// The oid comes from the sharing_info path on a GET, or from the form's id field on a
        /// POST. The form is read only for POST requests.
        /// </summary>
        private async Task<HttpResponseMessage> AnswerSharingAsync(HttpRequestMessage request, string path, Account user)
        {
            var info = System.Text.RegularExpressions.Regex.Match(path, "^/api/presentations/([^/]+)/sharing_info/$");
            var form = request.Method == HttpMethod.Post ? await request.Content.ReadAsFormDataAsync() : null;
            var oid = info.Success ? info.Groups[1].Value : form?["id"];
            if (oid == null)
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }

            // An oid seen for the first time gets a new record owned by the caller.
            var sharing = Sharings.TryGetValue(oid, out var known) ? known : Sharings[oid] = new Sharing { Owner = user };
            if (path == "/api/presentations/privacy/")
            {
                sharing.Privacy = form["privacy"];
                sharing.Copyright = form["copyright"] == "1";
                return Json(HttpStatusCode.OK, new JObject { ["status"] = "OK" });
            }

            if (path == "/api/presentations/setpermission/")
            {
                // The invite is recorded even for an e-mail no account has; the collaborator's id
                // and name are then null.
                sharing.Invited[form["target_user_email"]] = form["list"];
                var invited = Accounts.SingleOrDefault(u => u.Email == form["target_user_email"]);
                return Json(HttpStatusCode.OK, new JObject
                {
                    ["success"] = true,
                    ["collaborator"] = new JObject { ["id"] = invited?.Id.ToString(), ["name"] = invited == null ? null : invited.FirstName + " " + invited.LastName }
                });
            }

            // Any other path under the presentations prefix gets 404.
            if (!info.Success)
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }

            // The owner is always listed first as an editor. Invitees count as editors only when
            // their list is "1", and e-mails without an account are left out.
            var people = new[] { (Account: sharing.Owner, IsEditor: true) }
                .Concat(sharing.Invited.Select(p => (Account: Accounts.SingleOrDefault(u => u.Email == p.Key), IsEditor: p.Value == "1")))
                .Where(p => p.Account != null)
                .Select(p => (p.IsEditor, Json: new JObject
                {
                    ["id"] = p.Account.Id.ToString(), ["name"] = p.Account.FirstName + " " + p.Account.LastName, ["email"] = p.Account.Email,
                    ["is_editor"] = p.IsEditor, ["is_owner"] = p.Account == sharing.Owner
                }))
                .ToList();
            // The caller may invite only if listed as an editor. For example, the owner gets true
            // and an invitee with list "2" gets false.
            var canEdit = people.Any(p => p.IsEditor && (string)p.Json["id"] == user.Id.ToString());
            return Json(HttpStatusCode.OK, new JObject
            {
                ["editors"] = new JArray(people.Where(p => p.IsEditor).Select(p => p.Json)),
                ["viewers"] = new JArray(people.Where(p => !p.IsEditor).Select(p => p.Json)),
                ["can_invite_for_edit"] = canEdit, ["can_invite_for_view"] = canEdit,
                ["can_remove_collaborator"] = user == sharing.Owner, ["is_owner"] = user == sharing.Owner,
                ["privacy"] = sharing.Privacy, ["copyright"] = sharing.Copyright,
                ["canonical_landing_url_short"] = "http://lorvino.com/s/" + oid
            });
        }

        private readonly List<(Account Owner, JObject Listed)> presentations = new List<(Account, JObject)>();

        /// <summary>
        /// A presentation of the account as the web app leaves a new one: in the presentation list,
        /// its zipped document stored as version 1, its thumbnail served at the list's preview URL.
        /// </summary>
        public void AddPresentation(Account owner, string oid, string title, string xml)
        {
            var thumbnail = "https://thumbnails.service.example/" + oid + ".png";
            // The thumbnail bytes are served through Files at the same URL the list reports as the
            // preview, so fetching it needs no session.
            Files[thumbnail] = new byte[] { 0x89, 0x50, 0x4E, 0x47 };
            // The document starts at version 1, so the next storage write makes it 2.
            storage[oid] = (Ionic.Zlib.ZlibStream.CompressString(xml), 1);
            // The round-trip "o" format is parsed back to a DateTime when the list is sorted.
            var now = DateTime.UtcNow.ToString("o");
            presentations.Add((owner, new JObject
            {
                ["oid"] = oid, ["title"] = title, ["created_at"] = now, ["modified_at"] = now, ["schema_version"] = "0",
                ["current_version"] = 1, ["owner_id"] = owner.Id.ToString(), ["public"] = false,
                ["user_permissions"] = new JObject { ["can_edit"] = true, ["can_delete"] = true, ["can_comment"] = owner.CanComment },
                ["preview_urls"] = new JObject { ["larger_overview"] = thumbnail }
            }));
        }

        /// <summary>The user's presentations of the schema asked for, newest first, in the range asked for.</summary>
        private HttpResponseMessage ListPresentations(Uri uri, Account user)
        {
            // The offset and limit query values must both be present and numeric. The limit is
            // parsed as unsigned and capped, so 4294967295 becomes int.MaxValue.
            var query = uri.ParseQueryString();
            // The schema version is compared as a string, and presentations are ordered by
            // modified_at with the newest first.
            var listed = presentations.Where(p => p.Owner == user && (string)p.Listed["schema_version"] == query["schema_version"])
                .Select(p => p.Listed).OrderByDescending(p => (DateTime)p["modified_at"])
                .Skip(int.Parse(query["offset"])).Take((int)Math.Min(uint.Parse(query["limit"]), int.MaxValue));
            return Json(HttpStatusCode.OK, new JArray(listed));
        }

        private HttpResponseMessage AnswerLorvinoCom(Uri uri, Dictionary<string, string> cookies, Account user, string auth)
        {
            var authOptional = "https://lorvino.com/api/v2/auth/optional/";
            if (uri.GetLeftPart(UriPartial.Path) == authOptional)
            {
                // Renews a stale auth cookie of a live session, or logs a dead one out, then goes back.
                var response = new HttpResponseMessage(HttpStatusCode.Redirect);
                // The target is whatever follows "?next=", so the query must start with exactly
                // that prefix.
                response.Headers.Location = new Uri(Uri.UnescapeDataString(uri.Query.Substring("?next=".Length)));
                // The session id may be missing, in which case it stays null and no renewal
                // happens.
                cookies.TryGetValue("auth-sessionid", out var sessionId);
                // Renewal happens only for a known user whose cookie still holds the session's
                // current auth value. Otherwise the new auth cookie is "-", which maps to no
                // account; this is what a revoked session gets.
                var renewed = user != null && sessionId != null && authBySession.TryGetValue(sessionId, out var current) && current == auth
                    ? NewAuth(sessionId, user)
                    : "-";
                SetSessionCookies(response, sessionId, renewed);
                return response;
            }

            // A logged-out user or a stale auth value is redirected to the renewal path, carrying
            // the escaped full original URL as next.
            if (user == null || staleAuths.Contains(auth))
            {
                var response = new HttpResponseMessage(HttpStatusCode.Redirect);
                response.Headers.Location = new Uri(authOptional + "?next=" + Uri.EscapeDataString(uri.ToString()));
                return response;
            }

            // A live session gets JSON echoing the path, the query and the owner's user name.
            return Json(HttpStatusCode.OK, new JObject { ["path"] = uri.PathAndQuery, ["owner"] = user.UserName });
        }

        private HttpResponseMessage IssueToken(Uri tokenUri, Account user)
        {
            var tokenUrl = tokenUri.ToString();
            // Counts are keyed by the full token URL, query included.
            TokenRequests[tokenUrl] = TokenRequests.TryGetValue(tokenUrl, out var count) ? count + 1 : 1;
            var action = tokenUri.Segments.Last().TrimEnd('/');
            // The action is the last path segment: "read" and "list" map to GET, "delete" to
            // DELETE, and anything else to POST. For example, ".../themeservice/create/" gives
            // POST.
            var method = action == "read" || action == "list" ? HttpMethod.Get : action == "delete" ? HttpMethod.Delete : HttpMethod.Post;
            // The granted URL is the storage host with "/token/" removed from the path, and
            // without the query. For example, "/api/token/themeservice/list/" becomes
            // "/api/themeservice/list/".
            var grant = new Grant { Method = method, Url = "https://storage.service.example" + tokenUri.AbsolutePath.Replace("/token/", "/"), Account = user };
            var header = "Token " + Guid.NewGuid().ToString("N");
            grants[header] = grant;
            return Json(HttpStatusCode.OK, new JObject { ["method"] = method.Method, ["url"] = grant.Url, ["header"] = header });
        }

        private async Task<HttpResponseMessage> AnswerWithTokenAsync(HttpRequestMessage request, string path)
        {
            var header = request.Headers.TryGetValues("authorization", out var values) ? values.Single() : null;
            // The header must name a known grant whose method and path-only URL both match this
            // request; otherwise the answer is 401 INVALID_TOKEN.
            if (header == null || !grants.TryGetValue(header, out var grant) || grant.Method != request.Method || grant.Url != request.RequestUri.GetLeftPart(UriPartial.Path))
            {
                return Json(HttpStatusCode.Unauthorized, new JObject { ["code"] = "INVALID_TOKEN" });
            }

            var segments = path.Trim('/').Split('/');
            var action = segments.Last();
            if (segments.Contains("storage"))
            {
                // In a storage path, the oid is the segment just before the action.
                var oid = segments[segments.Length - 2];
                if (action == "read")
                {
                    return storage.TryGetValue(oid, out var stored)
                        ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(stored.Zipped) }
                        : new HttpResponseMessage(HttpStatusCode.NotFound);
                }

                // Every storage action other than read is treated as a write of the form's Base64
                // content.
                var form = await request.Content.ReadAsFormDataAsync();
                // For example, an oid stored at version 1 becomes version 2, and a new oid starts
                // at 1.
                var version = storage.TryGetValue(oid, out var old) ? old.Version + 1 : 1;
                storage[oid] = (Convert.FromBase64String(form["b64_zipped_xml_content"]), version);
                return Json(HttpStatusCode.OK, new JObject { ["success"] = true, ["version"] = version });
            }

            // Any request that is not a storage request works on the token holder's theme list.
            var themes = styles.TryGetValue(grant.Account.Id, out var list) ? list : styles[grant.Account.Id] = new List<JObject>();
            if (action == "create")
            {
                var form = await request.Content.ReadAsFormDataAsync();
                // Theme ids count up per account, so the first theme is "theme-1".
                var theme = new JObject { ["user_id"] = grant.Account.Id.ToString(), ["name"] = form["name"], ["theme_id"] = "theme-" + (themes.Count + 1) };
                themes.Add(theme);
                // The body reports 201 while the HTTP status itself is 200.
                return Json(HttpStatusCode.OK, new JObject { ["status_code"] = 201, ["themes"] = new JArray(theme) });
            }

            return Json(HttpStatusCode.OK, new JObject { ["status_code"] = 200, ["not_found"] = false, ["themes"] = new JArray(themes) });
        }

        /// <summary>Storage writes to refuse with 503 Service Unavailable before one is taken.</summary>
        public int WritesToRefuse;
        /// <summary>The policies that the meeting server's lobby received, by which online editors are told of an upload.</summary>
        public readonly List<string> LobbyPolicies = new List<string>();

        /// <summary>
        /// What an upload asks besides the storage: the online copy's hash (its document's hash
        /// element), the meeting token and the meeting server's hello, lobby and policy; and the
        /// refused writes. Null for any other request.
        /// </summary>
        private async Task<HttpResponseMessage> AnswerUploadAsync(HttpRequestMessage request, Uri uri, string path)
        {
            if (path == "/api/desktop/hash/json/")
            {
                var oid = (await request.Content.ReadAsFormDataAsync())["oid"];
                // The hash is the text of the stored document's hash element, or "UNKNOWN" when
                // there is none. An oid with nothing stored gets an error field instead.
                return Json(HttpStatusCode.OK, storage.TryGetValue(oid, out var online)
                    ? new JObject { ["hash"] = (string)XElement.Parse(Ionic.Zlib.ZlibStream.UncompressString(online.Zipped)).Element("hash") ?? "UNKNOWN" }
                    : new JObject { ["error"] = "ERROR: LORVINO DOES NOT EXIST" });
            }

            if (uri.Host == "storage.service.example" && path.EndsWith("/meeting/"))
            {
                var header = request.Headers.TryGetValues("authorization", out var values) ? values.Single() : null;
                // Unlike storage routes, the meeting token is checked against the URL only, not
                // the method. The policy returned names the grant's account.
                return header != null && grants.TryGetValue(header, out var grant) && grant.Url == uri.GetLeftPart(UriPartial.Path)
                    ? Json(HttpStatusCode.OK, new JObject { ["hostname"] = "meeting.service.example", ["policy"] = "policy-" + grant.Account.Id, ["signature"] = "signed" })
                    : Json(HttpStatusCode.Unauthorized, new JObject { ["code"] = "INVALID_TOKEN" });
            }

            if (uri.Host == "meeting.service.example")
            {
                // The hello answers the connection id that the later messages carry.
                var form = await request.Content.ReadAsFormDataAsync();
                // A form with mode "d" is the hello.
                if (form["mode"] == "d")
                {
                    return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("<U><M>u66</M><L><A>OK</A><A>connection-1</A><A>Meeting/1.0</A><A>true</A><A>?</A><A>?</A></L></U>") };
                }

                // Records the value that follows "policy|" inside an A element of the data field,
                // when there is one.
                var policy = System.Text.RegularExpressions.Regex.Match(form["data"], @"<A>policy\|([^<]*)</A>");
                if (policy.Success)
                {
                    LobbyPolicies.Add(policy.Groups[1].Value);
                }

                // A later message must carry the connection id from the hello; any other sid gets
                // 400.
                return new HttpResponseMessage(form["sid"] == "connection-1" ? HttpStatusCode.OK : HttpStatusCode.BadRequest);
            }

            // This runs before the storage route, so a refused write gets 503 whatever token it
            // carries.
            if (WritesToRefuse > 0 && uri.Host == "storage.service.example" && path.EndsWith("/write/"))
            {
                WritesToRefuse--;
                return new HttpResponseMessage(HttpStatusCode.ServiceUnavailable);
            }

            // Null tells AnswerAsync to go on with its other routes.
            return null;
        }

        private string NewAuth(string sessionId, Account account)
        {
            // The previous auth value of the session stays in sessions; only authBySession moves
            // to the new one.
            var lorvinoAuth = Guid.NewGuid().ToString("N");
            sessions[lorvinoAuth] = account;
            authBySession[sessionId] = lorvinoAuth;
            return lorvinoAuth;
        }

        private static void SetSessionCookies(HttpResponseMessage response, string sessionId, string lorvinoAuth)
        {
            // Both cookies expire 14 days from now, written in the RFC 1123 ("R") date format.
            var expires = DateTime.UtcNow.AddDays(14).ToString("R");
            // A null session id is interpolated as an empty cookie value.
            response.Headers.Add("Set-Cookie", $"auth-sessionid={sessionId}; expires={expires}; Path=/; HttpOnly; Secure");
            response.Headers.Add("Set-Cookie", $"lorvino-auth={lorvinoAuth}; expires={expires}; Path=/; Secure");
        }

        /// <summary>
        /// The pitch licence is Business when the user can comment and Standard otherwise; the core
        /// licence is always Standard.
        /// </summary>
        private static JObject AccountJson(Account user) => new JObject
        {
            ["user_id"] = user.Id.ToString(),
            ["email"] = user.Email,
            ["username"] = user.UserName,
            ["first_name"] = user.FirstName,
            ["last_name"] = user.LastName,
            ["pitch"] = new JObject
            {
                ["enabled"] = true,
                ["license_name"] = user.CanComment ? "Business" : "Standard",
                ["desktop_valid_until"] = user.ValidUntil,
                ["feature_set"] = new JObject { ["pitch_create"] = true, ["commenting"] = user.CanComment }
            },
            ["core"] = new JObject
            {
                ["enabled"] = true,
                ["license_name"] = "Standard",
                ["desktop_valid_until"] = user.ValidUntil,
                ["feature_set"] = new JObject { ["core_create"] = true }
            }
        };

        /// <summary>
        /// Every JSON answer is UTF-8 with the application/json content type.
        /// </summary>
        private static HttpResponseMessage Json(HttpStatusCode status, JToken body) =>
            new HttpResponseMessage(status) { Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json") };
    }

    /// <summary>
    /// The program's factory with the stand-in spliced in through its own adapter seam: the progress,
    /// logging and redirect handlers stay, only the platform handler at the end is replaced.
    /// </summary>
    public class StandInRequestFactory : FluentRequestFactory
    {
        /// <summary>
        /// Set every time the factory creates its client adapter, so it refers to the server behind
        /// the most recent HttpClient.
        /// </summary>
        public WebApiStandIn Server { get; private set; }

        public StandInRequestFactory(IStructuredLogging structuredLogging, ISerializationHelper serializationHelper, ICsrfTokenProvider csrfTokenProvider,
            IServiceTokenStore serviceTokenStore, IPreferencesDataStorage preferencesDataStorage, IConnectionHealthChecker connectionHealthChecker,
            IFileManager fileManager, IUserStoragePathProvider userStoragePathProvider, IMediaUploadUtility mediaUploadUtility, IUrlRewriter urlRewriter,
            IRequestHeaderCookieParser requestHeaderCookieParser)
            : base(structuredLogging, serializationHelper, csrfTokenProvider, serviceTokenStore, preferencesDataStorage, connectionHealthChecker,
                fileManager, userStoragePathProvider, mediaUploadUtility, urlRewriter, requestHeaderCookieParser)
        {
        }

        protected override IHttpClientAdapter CreateNewHttpClientAdapter(HttpClient httpClient, IConnectionHealthChecker connectionHealthChecker)
        {
            Server = new WebApiStandIn();
            // Reads HttpMessageInvoker's private handler field, the first non-public instance
            // field of type HttpMessageHandler, and casts it. This requires the client's outermost
            // handler to be a DelegatingHandler.
            var handler = (DelegatingHandler)typeof(HttpMessageInvoker).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(f => f.FieldType == typeof(HttpMessageHandler)).GetValue(httpClient);
            // Walks down to the innermost DelegatingHandler, whose InnerHandler is the platform
            // handler.
            while (handler.InnerHandler is DelegatingHandler inner)
            {
                handler = inner;
            }

            // The progress, logging and redirect handlers stay in place and only the end of the
            // chain changes. DelegatingHandler refuses this assignment once it has started
            // sending, so it must happen before the client's first request.
            handler.InnerHandler = Server;
            return base.CreateNewHttpClientAdapter(httpClient, connectionHealthChecker);
        }
    }
}
