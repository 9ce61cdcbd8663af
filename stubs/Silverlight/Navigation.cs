// Stand-in for the Silverlight 4 runtime: Page, Frame and the URI mapper of the navigation framework.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Navigation;
using SilverlightStandIn;

namespace System.Windows.Navigation
{
    public abstract class UriMapperBase : DependencyObject
    {
        public abstract Uri MapUri(Uri uri);
    }

    public sealed class UriMapping : DependencyObject
    {
        public Uri Uri { get; set; }
        public Uri MappedUri { get; set; }

        /// <summary>The mapped URI when uri fits the pattern, {name} standing for one path segment; else null.</summary>
        public Uri MapUri(Uri uri)
        {
            string pattern = Uri == null ? "" : Uri.OriginalString;
            var names = new List<string>();
            string regex = "^" + Regex.Replace(Regex.Escape(pattern).Replace("\\{", "{"), "{([^}]+)}", m => { names.Add(m.Groups[1].Value); return "(?<" + m.Groups[1].Value + ">[^/?#]+)"; }) + "$";
            var match = Regex.Match(uri.OriginalString, regex, RegexOptions.IgnoreCase);
            if (!match.Success) return null;
            string mapped = MappedUri.OriginalString;
            foreach (var name in names) mapped = mapped.Replace("{" + name + "}", match.Groups[name].Value);
            return new Uri(mapped, UriKind.Relative);
        }
    }

    [Markup.ContentProperty("UriMappings")]
    public sealed class UriMapper : UriMapperBase
    {
        public Collection<UriMapping> UriMappings { get; } = new Collection<UriMapping>();
        public override Uri MapUri(Uri uri)
        {
            foreach (var mapping in UriMappings)
            {
                var mapped = mapping.MapUri(uri);
                if (mapped != null) return mapped;
            }
            return uri;
        }
    }
}

namespace System.Windows.Controls
{
    public class Page : UserControl
    {
        public string Title { get; set; }
        public NavigationCacheMode NavigationCacheMode { get; set; }
        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        internal void RaiseNavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }
        internal void RaiseNavigatedFrom(NavigationEventArgs e) { OnNavigatedFrom(e); }
    }

    /// <summary>A frame: the page of a URI is made from the mapped XAML's x:Class. The first
    /// navigation happens once the frame is loaded, to the page URL's fragment (#/About), if any.</summary>
    public class Frame : ContentControl
    {
        public UriMapperBase UriMapper { get; set; }
        public Uri Source { get; set; }
        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;
        private readonly Dictionary<Type, Page> _cache = new Dictionary<Type, Page>();
        private bool _navigatedOnce;

        public Frame()
        {
            Loaded += (s, e) =>
            {
                if (_navigatedOnce) return;
                string fragment = PluginHost.DocumentUri == null ? "" : PluginHost.DocumentUri.Fragment.TrimStart('#');
                Navigate(fragment.Length > 0 ? new Uri(fragment, UriKind.Relative) : Source ?? new Uri("", UriKind.Relative));
            };
        }

        public bool Navigate(Uri source)
        {
            _navigatedOnce = true;
            PluginHost.Post(() => DoNavigate(source));
            return true;
        }

        private void DoNavigate(Uri uri)
        {
            Page page;
            try
            {
                var mapped = UriMapper == null ? uri : UriMapper.MapUri(uri);
                var type = XamlLoader.ClassOf(mapped);
                if (!_cache.TryGetValue(type, out page))
                {
                    page = (Page)Activator.CreateInstance(type);
                    // Every page whose mode is not Disabled is kept here for good, keyed by its
                    // class. Silverlight's Frame also drops Enabled pages once more of them are
                    // kept than its CacheSize allows.
                    if (page.NavigationCacheMode != NavigationCacheMode.Disabled) _cache[type] = page;
                }
            }
            catch (Exception ex)
            {
                var inner = ex is Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                var failed = new NavigationFailedEventArgs(uri, inner);
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled) throw inner;
                return;
            }
            var args = new NavigationEventArgs(page, uri);
            (Content as Page)?.RaiseNavigatedFrom(args);
            Content = page;
            page.RaiseNavigatedTo(args);
            Navigated?.Invoke(this, args);
        }
    }
}
