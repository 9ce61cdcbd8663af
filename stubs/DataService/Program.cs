// Replacement for the server side: starts the stand-in web server and data service (DataServer)
// with the settings of App.config, until standard input closes or Ctrl+C.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Telririx.SmoothNooz.DataService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = ConfigurationManager.AppSettings;
            string address = settings["Address"] ?? "127.0.0.1";
            int port = int.Parse(settings["Port"] ?? "8123", CultureInfo.InvariantCulture);
            string site = settings["SiteRoot"] ?? "../../../../site";
            site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, site);

            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                    port = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--site" && i + 1 < args.Length)
                    site = Path.GetFullPath(args[++i]);
                else
                {
                    Console.Error.WriteLine("Usage: DataService.exe [--port N] [--site DIR]");
                    return 2;
                }
            }

            var initParams = new Dictionary<string, string>();
            foreach (string key in new[] { Parameters.WebConfig.MaxPublicationsListedInClient, Parameters.WebConfig.DeepZoomSourceVirtualFolder })
                initParams[key] = settings[key];

            using (var server = new DataServer(site, address, port, initParams))
            {
                server.Start();
                Console.WriteLine("DataService listening on " + server.BaseUri);

                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                var stdin = new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true };
                stdin.Start();
                stop.WaitOne();
            }
            return 0;
        }
    }
}
