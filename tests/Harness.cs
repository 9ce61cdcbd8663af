extern alias server;
using System;
using System.IO;
using System.Text.RegularExpressions;
using SilverlightStandIn.Browser;
using server::Telririx.SmoothNooz.DataService;

namespace Telririx.SmoothNooz.Tests
{
    /// <summary>The data service on a free loopback port with the sample site, and the Browser host
    /// opening its page; each browser gets settings storage of its own unless one is handed on.</summary>
    public static class Harness
    {
        public static readonly string Site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/site"));

        private static readonly Lazy<DataServer> Server = new Lazy<DataServer>(() =>
        {
            var s = new DataServer(Site, "127.0.0.1", DataServer.FindFreePort());
            s.Start();
            return s;
        });

        public static Uri ServiceUri { get { return Server.Value.ServiceUri; } }

        public static string NewStorage()
        {
            string dir = Path.Combine(Path.GetTempPath(), "smoothnooz-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static BrowserWindow Open(string query = "", string storage = null, string platform = "Win32", string userAgent = null, double height = 768, DataServer server = null)
        {
            return BrowserWindow.Open(new BrowserOptions
            {
                Url = (server ?? Server.Value).PageUri + query,
                StorageFolder = storage ?? NewStorage(),
                Platform = platform,
                UserAgent = userAgent,
                Height = height,
            });
        }

        /// <summary>The line of the last show that names the element.</summary>
        public static string Line(string screen, string name)
        {
            var m = Regex.Match(screen, @"^ *#\d+ \w+ " + Regex.Escape(name) + @"\b.*$", RegexOptions.Multiline);
            return m.Success ? m.Value : null;
        }

        /// <summary>The #N of the first line of the screen that matches the pattern.</summary>
        public static string Number(string screen, string pattern)
        {
            var m = Regex.Match(screen, @"^ *(#\d+) .*" + pattern + ".*$", RegexOptions.Multiline);
            if (!m.Success) throw new InvalidOperationException("nothing matches " + pattern + " in\n" + screen);
            return m.Groups[1].Value;
        }
    }
}
