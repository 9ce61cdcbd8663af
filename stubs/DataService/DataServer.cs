// Replacement for the server side: the web server that hosted the application's page and files and
// its WCF data service SmoothNoozDataService.svc (SOAP 1.1, basicHttpBinding), on one HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Telririx.SmoothNooz.DataService
{
    /// <summary>
    /// Serves the site's files and answers the data service's SOAP calls on a loopback address.
    /// </summary>
    public sealed class DataServer : IDisposable
    {
        public const string ServiceFileName = "SmoothNoozDataService.svc";
        public const string DefaultPage = "Default.html";
        /// <summary>The text in the site's .html files that is replaced by the initParams.</summary>
        public const string InitParamsPlaceholder = "$(InitParams)";

        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ActionPrefix = "urn:SmoothNoozDataService/";

        private readonly string _siteRoot;
        private readonly IDictionary<string, string> _initParams;
        private readonly HttpListener _listener = new HttpListener();
        private Thread _acceptThread;
        private volatile bool _stopping;

        /// <summary>
        /// A server for the site in siteRoot on http://address:port/. initParams are handed to the app
        /// on the hosting page, under the key names of Parameters.WebConfig; empty values are left out.
        /// </summary>
        public DataServer(string siteRoot, string address, int port, IDictionary<string, string> initParams)
        {
            if (!Directory.Exists(siteRoot))
                throw new DirectoryNotFoundException("Site root not found: " + siteRoot);
            IPAddress ip;
            if (!(address == "localhost" || (IPAddress.TryParse(address, out ip) && IPAddress.IsLoopback(ip))))
                throw new ArgumentException("Only a loopback address is allowed: " + address, "address");
            _siteRoot = Path.GetFullPath(siteRoot);
            _initParams = initParams ?? new Dictionary<string, string>();
            string host = address.Contains(":") ? "[" + address + "]" : address;
            BaseUri = new Uri(String.Format("http://{0}:{1}/", host, port));
            _listener.Prefixes.Add(BaseUri.ToString());
        }

        /// <summary>A server with the default initParams (see DefaultInitParams).</summary>
        public DataServer(string siteRoot, string address, int port)
            : this(siteRoot, address, port, DefaultInitParams())
        {
        }

        /// <summary>MaxPublicationsListedInClient 20 and DeepZoomSourceVirtualFolder ClientBin/source.</summary>
        public static IDictionary<string, string> DefaultInitParams()
        {
            return new Dictionary<string, string>
            {
                { Parameters.WebConfig.MaxPublicationsListedInClient, "20" },
                { Parameters.WebConfig.DeepZoomSourceVirtualFolder, "ClientBin/source" },
            };
        }

        /// <summary>A port that is free on the loopback address at the time of the call.</summary>
        public static int FindFreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The server's root, e.g. http://127.0.0.1:8123/.</summary>
        public Uri BaseUri { get; private set; }

        /// <summary>The hosting page, BaseUri + Default.html.</summary>
        public Uri PageUri { get { return new Uri(BaseUri, DefaultPage); } }

        /// <summary>The data service, BaseUri + SmoothNoozDataService.svc.</summary>
        public Uri ServiceUri { get { return new Uri(BaseUri, ServiceFileName); } }

        public string SiteRoot { get { return _siteRoot; } }

        /// <summary>Starts listening; requests are served on pool threads until Dispose.</summary>
        public void Start()
        {
            _listener.Start();
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "DataServer" };
            _acceptThread.Start();
        }

        public void Dispose()
        {
            _stopping = true;
            try { _listener.Close(); } catch (ObjectDisposedException) { }
            if (_acceptThread != null)
                _acceptThread.Join(5000);
        }

        private void AcceptLoop()
        {
            while (!_stopping)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    if (_stopping)
                        return;
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                // A GET of the .svc address is served here as a plain file from the site root, or
                // gets 404, whereas a WCF service answers such a GET with its help page by
                // default.
                if (path.EndsWith("/" + ServiceFileName, StringComparison.OrdinalIgnoreCase) && context.Request.HttpMethod == "POST")
                    ServeSoap(context);
                else if (context.Request.HttpMethod == "GET")
                    ServeFile(context, Uri.UnescapeDataString(path));
                else
                    Respond(context, 405, "text/plain", Encoding.UTF8.GetBytes("Method not allowed"));
            }
            catch (Exception exc)
            {
                try { Respond(context, 500, "text/plain", Encoding.UTF8.GetBytes(exc.Message)); }
                catch (Exception) { }
            }
        }

        // ---- Static files ----

        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html; charset=utf-8" },
            { ".htm", "text/html; charset=utf-8" },
            { ".xml", "text/xml" },
            { ".png", "image/png" },
            { ".jpg", "image/jpeg" },
            { ".pdf", "application/pdf" },
        };

        private void ServeFile(HttpListenerContext context, string path)
        {
            string rel = path.TrimStart('/');
            if (rel.Length == 0 || rel.EndsWith("/"))
                rel += DefaultPage;
            string full = Path.GetFullPath(Path.Combine(_siteRoot, rel));
            bool inside = full.StartsWith(_siteRoot + Path.DirectorySeparatorChar, StringComparison.Ordinal);
            // App_Data holds the server's own data and is not served, as on the real server.
            bool isPrivate = full.StartsWith(Path.Combine(_siteRoot, "App_Data") + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            if (!inside || isPrivate || !File.Exists(full))
            {
                Respond(context, 404, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<html><body>404 Not Found</body></html>"));
                return;
            }
            string ext = Path.GetExtension(full);
            string type;
            if (!ContentTypes.TryGetValue(ext, out type))
                type = "application/octet-stream";
            byte[] data = File.ReadAllBytes(full);
            if (ext.StartsWith(".htm", StringComparison.OrdinalIgnoreCase))
                data = Encoding.UTF8.GetBytes(File.ReadAllText(full).Replace(InitParamsPlaceholder, HtmlAttribute(InitParamsValue())));
            Respond(context, 200, type, data);
        }

        /// <summary>The initParams as the plug-in reads them: key=value,key=value.</summary>
        public string InitParamsValue()
        {
            return String.Join(",", _initParams.Where(kv => !String.IsNullOrEmpty(kv.Value)).Select(kv => kv.Key + "=" + kv.Value));
        }

        private static string HtmlAttribute(string s)
        {
            return s.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        // ---- SOAP ----

        private void ServeSoap(HttpListenerContext context)
        {
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim().Trim('"');
            XElement call;
            try
            {
                XDocument doc = XDocument.Load(context.Request.InputStream);
                call = doc.Root.Element(XName.Get("Body", SoapNs)).Elements().First();
            }
            catch (Exception)
            {
                Fault(context, "s:Client", null, "The request is not a SOAP 1.1 message.");
                return;
            }

            string operation = action.StartsWith(ActionPrefix, StringComparison.Ordinal) ? action.Substring(ActionPrefix.Length) : null;
            try
            {
                var store = new EditionStore(_siteRoot);
                switch (operation)
                {
                    case "GetLatestBatchGuids":
                        CheckCall(call, operation);
                        Reply(context, operation, store.GetLatestBatchGuids(Arg<int>(call, "maxGuids"), Arg<bool>(call, "fInclOnlyAvailable")));
                        return;
                    case "SelectBatchDataByGuid":
                        CheckCall(call, operation);
                        Reply(context, operation, store.SelectBatchDataByGuid(Arg<string>(call, "strBatchGuid"), Arg<bool>(call, "bInclStories")));
                        return;
                    case "SelectByGuid":
                        CheckCall(call, operation);
                        Reply(context, operation, store.SelectByGuid(Arg<string>(call, "strGuid"), Arg<bool>(call, "bInclStories")));
                        return;
                    case "SelectThumbsByGuid":
                        CheckCall(call, operation);
                        Reply(context, operation, store.SelectThumbsByGuid(Arg<string>(call, "strGuid"), Arg<string>(call, "strObjectId")));
                        return;
                    default:
                        Fault(context, "a:ActionNotSupported", "http://schemas.microsoft.com/ws/2005/05/addressing/none",
                            String.Format("The message with Action '{0}' cannot be processed at the receiver.", action));
                        return;
                }
            }
            catch (BadRequestException exc)
            {
                Fault(context, "s:Client", null, exc.Message);
            }
            catch (Exception exc)
            {
                Fault(context, "s:Server", null, exc.Message);
            }
        }

        private sealed class BadRequestException : Exception
        {
            public BadRequestException(string message) : base(message) { }
        }

        private static void CheckCall(XElement call, string operation)
        {
            if (call.Name != XName.Get(operation, ""))
                throw new BadRequestException(String.Format("Expected the body element {0}, found {1}.", operation, call.Name));
        }

        /// <summary>Reads a parameter element of the call with DataContractSerializer.</summary>
        private static T Arg<T>(XElement call, string name)
        {
            XElement element = call.Element(XName.Get(name, ""));
            if (element == null)
                throw new BadRequestException(String.Format("The parameter {0} of {1} is missing.", name, call.Name.LocalName));
            try
            {
                using (XmlReader reader = element.CreateReader())
                    return (T)new DataContractSerializer(typeof(T), name, "").ReadObject(reader);
            }
            catch (Exception exc)
            {
                throw new BadRequestException(String.Format("The parameter {0} of {1} cannot be read: {2}", name, call.Name.LocalName, exc.Message));
            }
        }

        /// <summary>Writes {operation}Response/{operation}Result with DataContractSerializer.</summary>
        private static void Reply<T>(HttpListenerContext context, string operation, T result)
        {
            byte[] body = Envelope(w =>
            {
                w.WriteStartElement(operation + "Response", "");
                new DataContractSerializer(typeof(T), operation + "Result", "").WriteObject(w, result);
                w.WriteEndElement();
            });
            Respond(context, 200, "text/xml; charset=utf-8", body);
        }

        private static void Fault(HttpListenerContext context, string code, string codeNs, string text)
        {
            byte[] body = Envelope(w =>
            {
                w.WriteStartElement("s", "Fault", SoapNs);
                w.WriteStartElement("faultcode", "");
                if (codeNs != null)
                    w.WriteAttributeString("xmlns", "a", null, codeNs);
                w.WriteString(code);
                w.WriteEndElement();
                w.WriteStartElement("faultstring", "");
                w.WriteAttributeString("xml", "lang", null, "en-US");
                w.WriteString(text);
                w.WriteEndElement();
                w.WriteEndElement();
            });
            Respond(context, 500, "text/xml; charset=utf-8", body);
        }

        private static byte[] Envelope(Action<XmlWriter> writeBody)
        {
            var stream = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), NewLineHandling = NewLineHandling.Entitize }))
            {
                w.WriteStartElement("s", "Envelope", SoapNs);
                w.WriteStartElement("s", "Body", SoapNs);
                writeBody(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return stream.ToArray();
        }

        private static void Respond(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                response.StatusCode = status;
                response.ContentType = contentType;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            finally
            {
                response.Close();
            }
        }
    }
}
