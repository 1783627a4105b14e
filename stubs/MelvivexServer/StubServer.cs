// Stands in for the Melvivex payments web service: an HttpListener on http://localhost:<port>/ that serves the
// sign-in and data routes the clients call, from an in-memory store seeded from a JSON file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MelvivexServer
{
    /// <summary>
    /// The stand-in server. Start it on a port (0 picks a free one), call it at <see cref="BaseUri"/>, dispose it to stop.
    /// </summary>
    public sealed partial class StubServer : IDisposable
    {
        private readonly object _gate = new object();
        private readonly List<Route> _routes = new List<Route>();
        private readonly List<string> _telemetry = new List<string>();
        private readonly string _seedDirectory;
        private HttpListener _listener;
        private Thread _thread;

        public StubServer(string seedPath)
            : this(Parse(File.ReadAllText(seedPath)) as JObject)
        {
            _seedDirectory = Path.GetDirectoryName(Path.GetFullPath(seedPath));
        }

        public StubServer(JObject seed)
        {
            _seedDirectory = Environment.CurrentDirectory;
            LoadSeed(seed ?? new JObject());
            MapSignInRoutes();
            MapDataRoutes();
            MapBulkRoutes(seed ?? new JObject());
        }

        public int Port { get; private set; }

        public Uri BaseUri => new Uri($"http://localhost:{Port}/");

        /// <summary>Receives one line per request when set.</summary>
        public Action<string> Log { get; set; }

        /// <summary>Bodies posted to the telemetry and error-report routes, oldest first.</summary>
        public IList<string> Telemetry { get { lock (_gate) return _telemetry.ToList(); } }

        /// <summary>Adds the users and companies of a further seed (same format) to the server.</summary>
        public void AddSeed(JObject seed)
        {
            lock (_gate)
            {
                var package = _package;
                LoadSeed(seed);
                _package = _package ?? package;
            }
        }

        public static StubServer Start(int port, string seedPath) => new StubServer(seedPath).Start(port);

        public static StubServer Start(int port, JObject seed) => new StubServer(seed).Start(port);

        public StubServer Start(int port = 0)
        {
            Port = port == 0 ? FreePort() : port;
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUri.AbsoluteUri);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true, Name = "MelvivexServer" };
            _thread.Start();
            return this;
        }

        public void Stop()
        {
            if (_listener == null) return;
            _listener.Close();
            _thread.Join(5000);
            _listener = null;
        }

        public void Dispose() => Stop();

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Listen()
        {
            var listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            Reply reply;
            var request = new Req(context.Request);
            try
            {
                lock (_gate) reply = Dispatch(request);
            }
            catch (ApiException e) { reply = Error(e.Status, e.Key, e.Message); }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException)
            {
                reply = Error(400, "InvalidRequest", e.Message);
            }
            catch (Exception e) { reply = Error(500, "ServerError", e.Message); }

            Log?.Invoke($"{request.Method} {context.Request.Url.PathAndQuery} -> {reply.Status}");
            try
            {
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                if (reply.Location != null) response.RedirectLocation = new Uri(BaseUri, reply.Location).AbsoluteUri;
                response.ContentLength64 = reply.Body.Length;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                response.Close();
            }
            catch (Exception) { /* the client went away */ }
        }

        private Reply Dispatch(Req request)
        {
            var onPath = _routes.Select(r => new { Route = r, Match = r.Pattern.Match(request.Path) }).Where(x => x.Match.Success).ToList();
            if (onPath.Count == 0) throw new ApiException(404, "NotFound", $"No route {request.Path}.");
            var hit = onPath.FirstOrDefault(x => x.Route.Method == request.Method)
                      ?? throw new ApiException(405, "MethodNotAllowed", $"{request.Method} is not served on {request.Path}.");
            if (hit.Route.Auth != Auth.None) Authenticate(request, hit.Route.Auth == Auth.SignedIn);
            var result = hit.Route.Handler(request, hit.Match);
            return result as Reply ?? Json(200, result as JToken ?? new JObject());
        }

        private void Map(string method, string pattern, Func<Req, Match, object> handler, Auth auth = Auth.SignedIn)
        {
            _routes.Add(new Route
            {
                Method = method,
                Pattern = new Regex("^" + pattern + "/?$", RegexOptions.IgnoreCase),
                Handler = handler,
                Auth = auth
            });
        }

        private static Reply Json(int status, JToken body) =>
            new Reply { Status = status, ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(body.ToString(Formatting.None)) };

        private static Reply Error(int status, string key, string message) =>
            Json(status, new JObject
            {
                ["Messages"] = new JArray(new JObject { ["Type"] = "Error", ["Key"] = key, ["Message"] = message })
            });

        private static JToken Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { FloatParseHandling = FloatParseHandling.Decimal })
                return JToken.ReadFrom(reader);
        }

        // ---- JSON helpers: the clients' property names are matched without regard to case ----

        private static JToken G(JToken o, string name)
        {
            var t = (o as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return t == null || t.Type == JTokenType.Null ? null : t;
        }

        private static string S(JToken o, string name)
        {
            var t = G(o, name);
            return t == null ? null : t.Type == JTokenType.Date ? ((DateTime)t).ToString("o") : (string)t;
        }

        private static decimal D(JToken o, string name) => G(o, name) is JToken t ? (decimal)t : 0m;

        private static bool B(JToken o, string name) => G(o, name) is JToken t && (bool)t;

        private static DateTime? Dt(JToken o, string name)
        {
            var t = G(o, name);
            if (t == null) return null;
            return t.Type == JTokenType.Date ? (DateTime)t : ParseDate((string)t);
        }

        private static DateTime? ParseDate(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d)) return d;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return null;
        }

        private static void Put(JObject o, string name, object value)
        {
            var token = value as JToken ?? (value == null ? JValue.CreateNull() : JToken.FromObject(value));
            var existing = o.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (existing != null) existing.Value = token;
            else o[name] = token;
        }

        private static bool SameId(string a, string b)
        {
            if (a == null || b == null) return false;
            return Guid.TryParse(a, out var ga) && Guid.TryParse(b, out var gb) ? ga == gb : string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsEmptyId(string id) => string.IsNullOrEmpty(id) || (Guid.TryParse(id, out var g) && g == Guid.Empty);

        private static string NewId() => Guid.NewGuid().ToString();

        private static int Int(string text, int fallback) => int.TryParse(text, out var v) ? v : fallback;

        private enum Auth { None, Session, SignedIn }

        private sealed class Route
        {
            public string Method;
            public Regex Pattern;
            public Func<Req, Match, object> Handler;
            public Auth Auth;
        }

        private sealed class Reply
        {
            public int Status;
            public string ContentType;
            public byte[] Body;
            public string Location;
        }

        private sealed class ApiException : Exception
        {
            public ApiException(int status, string key, string message) : base(message)
            {
                Status = status;
                Key = key;
            }

            public int Status { get; }

            public string Key { get; }
        }

        /// <summary>One request: method, path, query, headers and the body (JSON, or form fields as an object).</summary>
        private sealed class Req
        {
            private JToken _body;

            public Req(HttpListenerRequest request)
            {
                Method = request.HttpMethod.ToUpperInvariant();
                Path = request.Url.AbsolutePath;
                Query = request.QueryString;
                Headers = request.Headers;
                Cookies = request.Cookies;
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                    Text = reader.ReadToEnd();
            }

            public string Method { get; }
            public string Path { get; }
            public NameValueCollection Query { get; }
            public NameValueCollection Headers { get; }
            public CookieCollection Cookies { get; }
            public string Text { get; }
            public Session Session { get; set; }
            public JObject Company { get; set; }

            public JToken Body => _body ?? (_body = ParseBody(Text));

            private static JToken ParseBody(string text)
            {
                var trimmed = (text ?? string.Empty).Trim();
                if (trimmed.StartsWith("{") || trimmed.StartsWith("[")) return Parse(trimmed);
                var form = new JObject();
                foreach (var pair in trimmed.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var kv = pair.Split(new[] { '=' }, 2);
                    form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : string.Empty;
                }
                return form;
            }
        }
    }
}
