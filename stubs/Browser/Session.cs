// Stand-in for the browser with the Silverlight plug-in: fetches the page, reads the plug-in's
// params, loads the application, runs its UI thread, and turns commands into mouse input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SilverlightStandIn.Browser
{
    public sealed class Session : MarshalByRefObject
    {
        private readonly StringBuilder _out = new StringBuilder();
        private BrowserOptions _options;
        private bool _mac;
        private List<UIElement> _numbered = new List<UIElement>();

        public override object InitializeLifetimeService() { return null; }

        public string Start(BrowserOptions options)
        {
            _options = options;
            PluginHost.MessageShown += text => _out.AppendLine("[MessageBox] " + text.TrimEnd().Replace("\n", "\n             "));
            PluginHost.WindowNavigated += (uri, target) => _out.AppendLine(string.Format("[window.open] {0} {1}", uri, target));
            PluginHost.WindowOpened += w => { _out.AppendLine("[window opened] " + w.GetType().Name); Screen.Render(_out, w, new List<UIElement>(), 1); };
            PluginHost.WindowClosed += w => _out.AppendLine("[window closed] " + w.GetType().Name);
            PluginHost.Unhandled += e => _out.AppendLine("[unhandled exception] " + e.GetType().Name + ": " + e.Message);
            try
            {
                var pageUri = new Uri(options.Url);
                string html = new WebClient().DownloadString(pageUri);
                string source = Param(html, "source");
                if (source == null) throw new InvalidOperationException("The page has no Silverlight plug-in <object> with a source param.");
                var initParams = new Dictionary<string, string>();
                foreach (var pair in (Param(html, "initParams") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) initParams[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
                }

                _mac = options.Platform.StartsWith("Mac", StringComparison.OrdinalIgnoreCase);
                string ua = options.UserAgent ?? (_mac
                    ? "Mozilla/5.0 (Macintosh; Intel Mac OS X 10_6_7) AppleWebKit/533.21.1 (KHTML, like Gecko) Version/5.0.5 Safari/533.21.1"
                    : "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:2.0) Gecko/20100101 Firefox/4.0");
                PluginHost.DocumentUri = pageUri;
                PluginHost.BrowserInformation = new BrowserInformation("Netscape", new Version(5, 0), ua, options.Platform, true);
                PluginHost.StorageFolder = options.StorageFolder;

                // The .xap names the application's assembly; its entry class is its Application.
                string appName = System.IO.Path.GetFileNameWithoutExtension(source);
                // The Silverlight plug-in reads the entry assembly and Application type from the
                // AppManifest.xaml inside the .xap. This stub opens no .xap: it loads an assembly
                // named after the .xap file and takes the first exported Application subclass it
                // finds.
                var assembly = Assembly.Load(appName);
                var entry = assembly.GetExportedTypes().First(t => typeof(Application).IsAssignableFrom(t));
                PluginHost.Start(entry, initParams, options.Width, options.Height);
                Pump();
            }
            catch (Exception e)
            {
                _out.AppendLine("[error] " + e.Message);
            }
            return Flush();
        }

        /// <summary>
        /// Unlike a browser, which builds the plug-in from the parsed page and its scripts, this
        /// stub looks only at the page's static HTML. It also finds a param only when its name
        /// attribute comes before its value attribute, both in double quotes. So an object element
        /// written by script, or one with its attributes the other way round, gives null here.
        /// </summary>
        private static string Param(string html, string name)
        {
            var m = Regex.Match(html, "<param\\s+name=\"" + name + "\"\\s+value=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        private void Pump()
        {
            if (!PluginHost.RunUntilIdle(TimeSpan.FromSeconds(_options.TimeoutSeconds)))
                _out.AppendLine("[still waiting] a service call or download has not finished");
        }

        private string Flush()
        {
            string s = _out.ToString();
            _out.Clear();
            return s;
        }

        public string Execute(string commandLine)
        {
            var words = commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            PluginHost.EnterUI();
            try
            {
                Run(words);
            }
            catch (UsageException e)
            {
                _out.AppendLine(e.Message);
            }
            Pump();
            return Flush();
        }

        public void Close() { PluginHost.Close(); }

        private sealed class UsageException : Exception { public UsageException(string m) : base(m) { } }

        private void Run(string[] w)
        {
            string cmd = w.Length > 0 ? w[0] : "";
            if (cmd == "show")
            {
                _numbered = new List<UIElement>();
                foreach (var root in PluginHost.Roots().ToList())
                {
                    if (root is ChildWindow) _out.AppendLine("[window] " + root.GetType().Name);
                    Screen.Render(_out, root, _numbered, 0);
                }
                return;
            }
            if (cmd == "resize") { PluginHost.Resize(Number(w, 1), Number(w, 2)); return; }
            if (w.Length < 2) throw new UsageException(Program.Usage);
            var target = Find(w[1]);
            var fe = target as FrameworkElement;
            Point at = w.Length >= 4 && cmd != "select" && cmd != "wheel" ? new Point(Number(w, 2), Number(w, 3))
                : cmd == "wheel" && w.Length >= 5 ? new Point(Number(w, 3), Number(w, 4))
                : new Point(fe == null ? 0 : fe.ActualWidth / 2, fe == null ? 0 : fe.ActualHeight / 2);
            switch (cmd)
            {
                case "click":
                    if (target is Control && !((Control)target).IsEnabled) { _out.AppendLine(w[1] + " is disabled"); return; }
                    PluginHost.MouseLeftButtonDown(target, at);
                    PluginHost.MouseLeftButtonUp(target, at);
                    return;
                case "select":
                    var selector = target as Selector;
                    if (selector == null) throw new UsageException(w[1] + " is not a list, combo box or tab control");
                    int index = (int)Number(w, 2);
                    PluginHost.Invoke(() => selector.SelectedIndex = index);
                    return;
                case "enter": PluginHost.MouseEnter(target, at); return;
                case "leave": PluginHost.MouseLeave(target, at); return;
                case "move": PluginHost.MouseMove(target, at); return;
                case "down": PluginHost.MouseLeftButtonDown(target, at); return;
                case "up": PluginHost.MouseLeftButtonUp(target, at); return;
                case "wheel":
                    int delta = (int)Number(w, 2);
                    if (!_mac) { PluginHost.MouseWheel(target, delta, at); return; }
                    // On the Mac the plug-in gets no wheel event; the page's DOM does.
                    PluginHost.MouseMove(target, at);
                    bool firefox = HtmlPage.BrowserInformation.UserAgent.Contains("Firefox") && !HtmlPage.BrowserInformation.UserAgent.Contains("Safari");
                    if (firefox) PluginHost.DomEvent("DOMMouseScroll", new Dictionary<string, object> { { "detail", -delta / 40.0 } });
                    else PluginHost.DomEvent("mousewheel", new Dictionary<string, object> { { "wheelDelta", (double)delta } });
                    return;
            }
            throw new UsageException("unknown command: " + cmd + "\n" + Program.Usage);
        }

        private static double Number(string[] w, int i)
        {
            double d;
            if (i >= w.Length || !double.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw new UsageException("a number is missing or wrong\n" + Program.Usage);
            return d;
        }

        /// <summary>#N from the last show, else the first element with that x:Name, newest window first.</summary>
        private UIElement Find(string target)
        {
            if (target.StartsWith("#"))
            {
                int n;
                if (int.TryParse(target.Substring(1), out n) && n >= 1 && n <= _numbered.Count) return _numbered[n - 1];
                throw new UsageException("no element " + target + " in the last show");
            }
            foreach (var root in PluginHost.Roots().Reverse().ToList())
                foreach (var e in Tree.Descendants(root, true))
                    if ((e as FrameworkElement)?.Name == target) return e;
            throw new UsageException("no element named " + target);
        }
    }
}
