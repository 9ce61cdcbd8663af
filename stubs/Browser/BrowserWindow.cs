// Stand-in for the browser with the Silverlight plug-in: one page with its plug-in, run in an
// application domain of its own whose configuration file is the application's
// ServiceReferences.ClientConfig, as the plug-in handed it from the package.
using System;
using System.IO;

namespace SilverlightStandIn.Browser
{
    [Serializable]
    public sealed class BrowserOptions
    {
        public string Url;
        public string Platform = "Win32";
        public string UserAgent;
        public double Width = 1024;
        public double Height = 768;
        public string StorageFolder;
        /// <summary>How long one command may wait for pending service calls and downloads.</summary>
        public double TimeoutSeconds = 30;
    }

    public sealed class BrowserWindow : IDisposable
    {
        private AppDomain _domain;
        private Session _session;

        /// <summary>What the start printed.</summary>
        public string Output { get; private set; }

        public static BrowserWindow Open(BrowserOptions options)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var setup = new AppDomainSetup
            {
                ApplicationBase = baseDir,
                ConfigurationFile = Path.Combine(baseDir, "ServiceReferences.ClientConfig"),
            };
            var window = new BrowserWindow();
            window._domain = AppDomain.CreateDomain("Plug-in", null, setup);
            window._session = (Session)window._domain.CreateInstanceAndUnwrap(typeof(Session).Assembly.FullName, typeof(Session).FullName);
            window.Output = window._session.Start(options);
            return window;
        }

        /// <summary>Runs one command line and returns what it printed.</summary>
        public string Execute(string commandLine) { return _session.Execute(commandLine); }

        /// <summary>Closes the page, and with it the application. Its application domain is not
        /// unloaded: under Mono, service calls made in a later domain crash the runtime once one has
        /// been unloaded.</summary>
        public void Dispose()
        {
            // Not "?.": that calls the proxy without a virtual call, which Mono then runs in this domain.
            if (_session != null) _session.Close();
            _session = null;
            _domain = null;
        }
    }
}
