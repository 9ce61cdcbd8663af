// Stand-in for the Silverlight 4 runtime: the HTML bridge (the page's URL, the browser's report,
// window.open and the DOM events that the host raises).
using System.Collections.Generic;
using SilverlightStandIn;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlDocument Document { get; } = new HtmlDocument();
        public static HtmlWindow Window { get; } = new HtmlWindow();
        public static BrowserInformation BrowserInformation { get { return PluginHost.BrowserInformation; } }
    }

    public sealed class HtmlDocument
    {
        public Uri DocumentUri { get { return PluginHost.DocumentUri; } }
    }

    public sealed class BrowserInformation
    {
        public BrowserInformation(string name, Version browserVersion, string userAgent, string platform, bool cookiesEnabled)
        {
            Name = name; BrowserVersion = browserVersion; UserAgent = userAgent; Platform = platform; CookiesEnabled = cookiesEnabled;
        }
        public string Name { get; private set; }
        public Version BrowserVersion { get; private set; }
        public string UserAgent { get; private set; }
        public string Platform { get; private set; }
        public bool CookiesEnabled { get; private set; }
    }

    public class ScriptObject
    {
        private readonly IDictionary<string, object> _properties;
        internal ScriptObject(IDictionary<string, object> properties) { _properties = properties; }
        public object GetProperty(string name) { object v; return _properties.TryGetValue(name, out v) ? v : null; }
    }

    public class HtmlEventArgs : EventArgs
    {
        internal HtmlEventArgs(string eventType, ScriptObject eventObject) { EventType = eventType; EventObject = eventObject; }
        public string EventType { get; private set; }
        public ScriptObject EventObject { get; private set; }
        /// <summary>
        /// Does nothing here, whereas Silverlight's PreventDefault stops the browser's default
        /// action for the event.
        /// </summary>
        public void PreventDefault() { }
    }

    public sealed class HtmlWindow
    {
        private readonly Dictionary<string, List<EventHandler<HtmlEventArgs>>> _handlers = new Dictionary<string, List<EventHandler<HtmlEventArgs>>>();

        /// <summary>window.open: the host prints it.</summary>
        public void Navigate(Uri navigateToUri, string target) { PluginHost.WindowNavigate(navigateToUri, target); }

        /// <summary>
        /// Always returns true, and the handler runs only when the host calls Raise; no browser
        /// event is hooked, unlike Silverlight's AttachEvent.
        /// </summary>
        public bool AttachEvent(string eventName, EventHandler<HtmlEventArgs> handler)
        {
            List<EventHandler<HtmlEventArgs>> list;
            if (!_handlers.TryGetValue(eventName, out list)) _handlers[eventName] = list = new List<EventHandler<HtmlEventArgs>>();
            list.Add(handler);
            return true;
        }

        internal void Raise(string eventName, IDictionary<string, object> properties)
        {
            List<EventHandler<HtmlEventArgs>> list;
            if (!_handlers.TryGetValue(eventName, out list)) return;
            var args = new HtmlEventArgs(eventName, new ScriptObject(properties));
            foreach (var handler in list.ToArray()) handler(this, args);
        }
    }
}
