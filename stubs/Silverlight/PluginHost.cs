// Stand-in for the Silverlight 4 plug-in's side that faces the browser: what the host program sets
// up (page URL, browser report, size, storage folder), the UI thread's pump, the mouse input it
// raises, and what it is told of (message boxes, child windows, window.open, unhandled errors).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Browser")]

namespace SilverlightStandIn
{
    public static class PluginHost
    {
        public static Uri DocumentUri { get; set; }
        public static BrowserInformation BrowserInformation { get; set; }
        public static double Width { get; private set; } = 1024;
        public static double Height { get; private set; } = 768;
        /// <summary>Where the application settings are kept; null for the user's isolated storage.</summary>
        public static string StorageFolder { get; set; }
        public static Dispatcher Dispatcher { get; } = new Dispatcher();
        public static List<ChildWindow> OpenWindows { get; } = new List<ChildWindow>();

        public static event Action<string> MessageShown;
        public static event Action<Uri, string> WindowNavigated;
        public static event Action<ChildWindow> WindowOpened;
        public static event Action<ChildWindow> WindowClosed;
        /// <summary>An exception that Application.UnhandledException left unhandled.</summary>
        public static event Action<Exception> Unhandled;

        /// <summary>Makes the calling thread the UI thread, creates the application and raises Startup.</summary>
        public static Application Start(Type applicationType, IDictionary<string, string> initParams, double width, double height)
        {
            Width = width; Height = height;
            Dispatcher.TakeBaseline();
            EnterUI();
            // The application's requests go to the page's server; their pool threads enter the UI first.
            System.Net.WebRequest.RegisterPrefix(DocumentUri.GetLeftPart(UriPartial.Authority), new NetworkRequests());
            Application app = null;
            Invoke(() => { app = (Application)Activator.CreateInstance(applicationType); });
            if (app != null) Invoke(() => app.RaiseStartup(initParams));
            return app;
        }

        /// <summary>Closes the application as the page goes away, on the UI thread.</summary>
        public static void Close()
        {
            EnterUI();
            Invoke(System.IO.IsolatedStorage.IsolatedStorageSettings.SaveOnClose);
        }

        private static readonly SynchronizationContext Context = new DispatcherSynchronizationContext(Dispatcher);

        /// <summary>Makes the calling thread the one that runs the application's code.</summary>
        public static void EnterUI() { Dispatcher.Enter(Context, true); }

        private sealed class NetworkRequests : System.Net.IWebRequestCreate
        {
            public System.Net.WebRequest Create(Uri uri)
            {
                Dispatcher.Enter(Context, false);
                return System.Net.WebRequest.CreateDefault(uri);
            }
        }

        /// <summary>Runs the UI thread until nothing is pending; false when the time ran out.</summary>
        public static bool RunUntilIdle(TimeSpan timeout) { return Dispatcher.RunUntilIdle(timeout, ReportUnhandled); }

        /// <summary>Runs a piece of work on the UI thread; an exception goes to Application.UnhandledException.</summary>
        public static void Invoke(Action action)
        {
            try { action(); }
            catch (Exception e) { ReportUnhandled(e); }
        }

        internal static void ReportUnhandled(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var app = Application.Current;
            bool handled = false;
            if (app != null)
            {
                try { handled = app.RaiseUnhandledException(e); }
                catch (Exception again) { e = again; }
            }
            if (!handled) Unhandled?.Invoke(e);
        }

        internal static void Post(Action action) { Dispatcher.BeginInvoke(action); }
        internal static void ShowMessage(string text) { MessageShown?.Invoke(text); }
        internal static void WindowNavigate(Uri uri, string target) { WindowNavigated?.Invoke(uri, target); }

        internal static void OpenWindow(ChildWindow window)
        {
            if (OpenWindows.Contains(window)) return;
            OpenWindows.Add(window);
            WindowOpened?.Invoke(window);
            PostLoaded(window);
        }

        internal static bool CloseWindow(ChildWindow window)
        {
            if (!OpenWindows.Remove(window)) return false;
            foreach (var d in Tree.Descendants(window, true).OfType<FrameworkElement>()) d.IsLoaded = false;
            WindowClosed?.Invoke(window);
            return true;
        }

        /// <summary>The shown roots: the root visual and the open child windows.</summary>
        public static IEnumerable<FrameworkElement> Roots()
        {
            var root = Application.Current?.RootVisual as FrameworkElement;
            if (root != null) yield return root;
            foreach (var w in OpenWindows.ToList()) yield return w;
        }

        internal static bool IsTop(FrameworkElement element) { return Roots().Contains(element); }

        private static bool IsShown(FrameworkElement element)
        {
            var top = element;
            while (top.Parent is FrameworkElement) top = (FrameworkElement)top.Parent;
            return IsTop(top);
        }

        /// <summary>Raises Loaded, parents first, on every element of the subtree not loaded yet.</summary>
        internal static void PostLoaded(FrameworkElement element)
        {
            if (element == null) return;
            Post(() =>
            {
                if (!IsShown(element)) return;
                foreach (var fe in Tree.Descendants(element, true).OfType<FrameworkElement>())
                    if (!fe.IsLoaded) fe.RaiseLoaded();
            });
        }

        /// <summary>The plug-in's size changed: SizeChanged on each shown element whose size changed.</summary>
        public static void Resize(double width, double height)
        {
            Width = width; Height = height;
            foreach (var root in Roots().ToList())
                foreach (var fe in Tree.Descendants(root, true).OfType<FrameworkElement>().ToList())
                {
                    var now = new Size(fe.ActualWidth, fe.ActualHeight);
                    var before = fe.LastSize;
                    if (now.Width == before.Width && now.Height == before.Height) continue;
                    fe.LastSize = now;
                    Invoke(() => fe.RaiseSizeChanged(before, now));
                }
        }

        // ---- Mouse input: the elements under the mouse, outermost first ----
        private static List<UIElement> _hover = new List<UIElement>();

        private static List<UIElement> Chain(UIElement target)
        {
            var chain = new List<UIElement>();
            for (DependencyObject d = target; d is UIElement; d = (d as FrameworkElement)?.Parent) chain.Insert(0, (UIElement)d);
            return chain;
        }

        private static void SetHover(List<UIElement> chain, Point point)
        {
            var args = new MouseEventArgs { Position = point, OriginalSource = chain.LastOrDefault() };
            foreach (var left in _hover.Where(e => !chain.Contains(e)).Reverse().ToList()) Invoke(() => left.RaiseMouseLeave(args));
            var old = _hover;
            _hover = chain;
            foreach (var entered in chain.Where(e => !old.Contains(e)).ToList()) Invoke(() => entered.RaiseMouseEnter(args));
        }

        /// <summary>The mouse comes over the element (and so over its parents).</summary>
        public static void MouseEnter(UIElement target, Point point) { SetHover(Chain(target), point); }

        /// <summary>The mouse leaves the element (and whatever under it it was over).</summary>
        public static void MouseLeave(UIElement target, Point point)
        {
            var chain = Chain(target);
            chain.RemoveAt(chain.Count - 1);
            SetHover(chain, point);
        }

        public static void MouseMove(UIElement target, Point point)
        {
            var args = new MouseEventArgs { Position = point, OriginalSource = target };
            Bubble(target, point, e => e.RaiseMouseMove(args), () => false);
        }

        public static void MouseLeftButtonDown(UIElement target, Point point)
        {
            var args = new MouseButtonEventArgs { Position = point, OriginalSource = target };
            Bubble(target, point, e => e.RaiseMouseLeftButtonDown(args), () => args.Handled);
        }

        public static void MouseLeftButtonUp(UIElement target, Point point)
        {
            var args = new MouseButtonEventArgs { Position = point, OriginalSource = target };
            Bubble(target, point, e => e.RaiseMouseLeftButtonUp(args), () => args.Handled);
        }

        /// <summary>The plug-in's own wheel event, bubbling until handled.</summary>
        public static void MouseWheel(UIElement target, int delta, Point point)
        {
            var args = new MouseWheelEventArgs { Position = point, OriginalSource = target, Delta = delta };
            Bubble(target, point, e => e.RaiseMouseWheel(args), () => args.Handled);
        }

        /// <summary>The mouse comes over the target, then the event goes from it up through its
        /// parents until one handles it.</summary>
        private static void Bubble(UIElement target, Point point, Action<UIElement> raise, Func<bool> handled)
        {
            MouseEnter(target, point);
            foreach (var e in Chain(target).AsEnumerable().Reverse())
            {
                if (handled()) break;
                Invoke(() => raise(e));
            }
        }

        /// <summary>A DOM event of the page, e.g. a wheel event that the plug-in itself did not get.</summary>
        public static void DomEvent(string eventName, IDictionary<string, object> properties)
        {
            Invoke(() => HtmlPage.Window.Raise(eventName, properties));
        }
    }
}
