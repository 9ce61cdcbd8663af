// Stand-in for the Silverlight 4 runtime: the element tree (parents, children, names, Loaded,
// SizeChanged, mouse events) and the plain elements. No drawing and no layout engine.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using SilverlightStandIn;

namespace System.Windows
{
    public class DependencyObject
    {
        internal readonly Dictionary<string, object> Attached = new Dictionary<string, object>();
        internal T GetAttached<T>(string key, T fallback) { object v; return Attached.TryGetValue(key, out v) ? (T)v : fallback; }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }
    }

    public sealed class Setter
    {
        public string Property { get; set; }
        public object Value { get; set; }
    }

    [Markup.ContentProperty("Setters")]
    public sealed class Style
    {
        public Type TargetType { get; set; }
        public Collection<Setter> Setters { get; } = new Collection<Setter>();
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1.0;
        public bool IsHitTestVisible { get; set; } = true;
        public Effect Effect { get; set; }

        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
        public event MouseEventHandler MouseMove;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseWheelEventHandler MouseWheel;

        /// <summary>
        /// This is an empty body here, whereas Silverlight runs a measure and arrange pass.
        /// </summary>
        public void UpdateLayout() { }
        /// <summary>
        /// The argument is ignored and a fresh GeneralTransform is returned, whereas Silverlight
        /// gives the transform between the two elements' laid-out positions.
        /// </summary>
        public GeneralTransform TransformToVisual(UIElement visual) { return new GeneralTransform(); }

        internal void RaiseMouseEnter(MouseEventArgs e) { MouseEnter?.Invoke(this, e); }
        internal void RaiseMouseLeave(MouseEventArgs e) { MouseLeave?.Invoke(this, e); }
        internal void RaiseMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
        internal void RaiseMouseWheel(MouseWheelEventArgs e) { MouseWheel?.Invoke(this, e); }
        /// <summary>A control's own handling, before the handlers added to the event.</summary>
        internal virtual void OnMouseLeftButtonDown(MouseButtonEventArgs e) { }
        internal virtual void OnMouseLeftButtonUp(MouseButtonEventArgs e) { }
        internal void RaiseMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            OnMouseLeftButtonDown(e);
            // Handlers run only on this element, so the event does not bubble up to parent
            // elements as Silverlight's routed mouse button events do.
            if (!e.Handled) MouseLeftButtonDown?.Invoke(this, e);
        }
        internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            OnMouseLeftButtonUp(e);
            if (!e.Handled) MouseLeftButtonUp?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public object Tag { get; set; }
        public DependencyObject Parent { get; internal set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public double MinWidth { get; set; }
        public double MaxWidth { get; set; } = double.PositiveInfinity;
        public double MaxHeight { get; set; } = double.PositiveInfinity;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        /// <summary>
        /// Setting a Style applies none of its setters here, unlike Silverlight.
        /// </summary>
        public Style Style { get; set; }
        public Cursor Cursor { get; set; }
        private ResourceDictionary _resources;
        public ResourceDictionary Resources { get { return _resources ?? (_resources = new ResourceDictionary()); } set { _resources = value; } }

        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;

        /// <summary>The explicit size, else the parent's; the shown root's is the plug-in's size.</summary>
        public double ActualWidth { get { return ActualSize(true); } }
        /// <summary>
        /// Margin, MinWidth, MaxWidth, alignment and the size of the content play no part here,
        /// whereas Silverlight takes the actual size from layout.
        /// </summary>
        public double ActualHeight { get { return ActualSize(false); } }
        private double ActualSize(bool width)
        {
            double own = width ? Width : Height;
            if (!double.IsNaN(own)) return own;
            var parent = Parent as FrameworkElement;
            if (parent != null) return width ? parent.ActualWidth : parent.ActualHeight;
            if (PluginHost.IsTop(this)) return width ? PluginHost.Width : PluginHost.Height;
            return 0;
        }

        private object _dataContext;
        private bool _hasDataContext;
        public object DataContext
        {
            get
            {
                if (_hasDataContext) return _dataContext;
                var parent = Parent as FrameworkElement;
                return parent != null ? parent.DataContext : null;
            }
            set
            {
                _dataContext = value; _hasDataContext = true;
                foreach (var fe in Tree.Descendants(this, true).OfType<FrameworkElement>())
                    if (fe.Bindings != null) foreach (var b in fe.Bindings) b.Refresh();
            }
        }

        internal List<Data.BindingExpression> Bindings;
        internal Dictionary<string, object> NameScope;
        internal bool IsLoaded;
        internal Size LastSize;

        public object FindName(string name)
        {
            for (DependencyObject d = this; d != null; d = (d as FrameworkElement)?.Parent)
            {
                var fe = d as FrameworkElement;
                if (fe != null && fe.NameScope != null)
                {
                    object found;
                    if (fe.NameScope.TryGetValue(name, out found)) return found;
                    if (!(fe.Parent is FrameworkElement)) return null;
                }
            }
            return null;
        }

        /// <summary>The elements below this one in the tree.</summary>
        internal virtual IEnumerable<UIElement> ChildElements() { yield break; }

        internal void RaiseLoaded() { IsLoaded = true; LastSize = new Size(ActualWidth, ActualHeight); Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this }); }
        internal void RaiseSizeChanged(Size previous, Size now) { SizeChanged?.Invoke(this, new SizeChangedEventArgs(previous, now) { OriginalSource = this }); }

        /// <summary>Called when an element is put under this one.</summary>
        internal void Adopt(object child)
        {
            var fe = child as FrameworkElement;
            if (fe == null) return;
            fe.Parent = this;
            if (IsLoaded) PluginHost.PostLoaded(fe);
        }

        internal static void Orphan(object child)
        {
            var fe = child as FrameworkElement;
            if (fe == null) return;
            fe.Parent = null;
            foreach (var d in Tree.Descendants(fe, true).OfType<FrameworkElement>()) d.IsLoaded = false;
        }
    }

    /// <summary>Walks the element tree.</summary>
    internal static class Tree
    {
        public static IEnumerable<UIElement> Descendants(UIElement root, bool includeRoot)
        {
            if (includeRoot) yield return root;
            var fe = root as FrameworkElement;
            if (fe == null) yield break;
            foreach (var child in fe.ChildElements().ToList())
                if (child != null)
                    foreach (var d in Descendants(child, true)) yield return d;
        }
    }

    /// <summary>The children of a panel; each one's Parent is the panel.</summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement _owner;
        internal UIElementCollection(FrameworkElement owner) { _owner = owner; }
        /// <summary>
        /// An element that already has a parent is taken over without error, whereas Silverlight
        /// throws when a child is added under a second parent.
        /// </summary>
        protected override void InsertItem(int index, UIElement item) { base.InsertItem(index, item); _owner.Adopt(item); }
        protected override void SetItem(int index, UIElement item) { FrameworkElement.Orphan(this[index]); base.SetItem(index, item); _owner.Adopt(item); }
        protected override void RemoveItem(int index) { FrameworkElement.Orphan(this[index]); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var c in this) FrameworkElement.Orphan(c); base.ClearItems(); }
    }
}

namespace System.Windows.Controls
{
    [Markup.ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
        internal override IEnumerable<UIElement> ChildElements() { return Children; }
    }

    public class ColumnDefinition : DependencyObject
    {
        public string Name { get; set; }
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class RowDefinition : DependencyObject
    {
        public string Name { get; set; }
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class Grid : Panel
    {
        public Collection<ColumnDefinition> ColumnDefinitions { get; } = new Collection<ColumnDefinition>();
        public Collection<RowDefinition> RowDefinitions { get; } = new Collection<RowDefinition>();

        public static int GetRow(FrameworkElement element) { return element.GetAttached("Grid.Row", 0); }
        public static void SetRow(FrameworkElement element, int value) { element.Attached["Grid.Row"] = value; }
        public static int GetColumn(FrameworkElement element) { return element.GetAttached("Grid.Column", 0); }
        public static void SetColumn(FrameworkElement element, int value) { element.Attached["Grid.Column"] = value; }
        public static int GetColumnSpan(FrameworkElement element) { return element.GetAttached("Grid.ColumnSpan", 1); }
        public static void SetColumnSpan(FrameworkElement element, int value) { element.Attached["Grid.ColumnSpan"] = value; }
    }

    public enum Orientation { Vertical, Horizontal }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Canvas : Panel { }

    [Markup.ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        private UIElement _child;
        public UIElement Child { get { return _child; } set { Orphan(_child); _child = value; Adopt(value); } }
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
        internal override IEnumerable<UIElement> ChildElements() { if (_child != null) yield return _child; }
    }

    [Markup.ContentProperty("Text")]
    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 11;
        public FontWeight FontWeight { get; set; }
        public FontStyle FontStyle { get; set; }
        public Brush Foreground { get; set; }
        public Thickness Padding { get; set; }
        public TextWrapping TextWrapping { get; set; } = TextWrapping.NoWrap;
        public TextAlignment TextAlignment { get; set; } = TextAlignment.Left;
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; } = Stretch.Uniform;
    }

    public class Control : FrameworkElement
    {
        private bool _isEnabled = true;
        /// <summary>
        /// This is a plain flag here: it raises no IsEnabledChanged and does not reach child
        /// controls, unlike Silverlight.
        /// </summary>
        public bool IsEnabled { get { return _isEnabled; } set { _isEnabled = value; } }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 11;
        public FontWeight FontWeight { get; set; }
        public FontStyle FontStyle { get; set; }
        public HorizontalAlignment HorizontalContentAlignment { get; set; }
        public VerticalAlignment VerticalContentAlignment { get; set; }
        internal string VisualState;
        /// <summary>The named part of the control's template, if it has one.</summary>
        protected internal virtual DependencyObject GetTemplateChild(string childName) { return null; }
    }

    [Markup.ContentProperty("Content")]
    public class ContentControl : Control
    {
        private object _content;
        public object Content
        {
            get { return _content; }
            set { Orphan(_content); _content = value; Adopt(value); }
        }
        internal override IEnumerable<UIElement> ChildElements() { var e = _content as UIElement; if (e != null) yield return e; }
    }

    [Markup.ContentProperty("Content")]
    public class UserControl : Control
    {
        private UIElement _content;
        public UIElement Content { get { return _content; } set { Orphan(_content); _content = value; Adopt(value); } }
        internal override IEnumerable<UIElement> ChildElements() { if (_content != null) yield return _content; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
        public bool IsReadOnly { get; set; }
        public TextWrapping TextWrapping { get; set; } = TextWrapping.NoWrap;
    }

    public static class ToolTipService
    {
        public static object GetToolTip(DependencyObject element) { return element.GetAttached<object>("ToolTip", null); }
        public static void SetToolTip(DependencyObject element, object value) { element.Attached["ToolTip"] = value; }
        public static void SetPlacement(DependencyObject element, Primitives.PlacementMode value) { element.Attached["ToolTipPlacement"] = value; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public enum PlacementMode { Bottom, Right, Mouse, Left, Top }

    public class ScrollBar : Control
    {
        public Orientation Orientation { get; set; }
    }

    public static class VisualTreeExtensions
    {
        /// <summary>Every element below this one in the tree.</summary>
        public static IEnumerable<DependencyObject> GetVisualDescendants(this DependencyObject element)
        {
            var ui = element as UIElement;
            return ui == null ? Enumerable.Empty<DependencyObject>() : Tree.Descendants(ui, false).Cast<DependencyObject>();
        }
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1;
    }

    public class Rectangle : Shape { }

    public class Polygon : Shape
    {
        public PointCollection Points { get; set; } = new PointCollection();
    }

    public class Path : Shape
    {
        public Geometry Data { get; set; }
    }
}
