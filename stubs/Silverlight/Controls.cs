// Stand-in for the Silverlight 4 runtime: buttons, selectors, scroll viewer, slider, child window.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SilverlightStandIn;

namespace System.Windows.Controls.Primitives
{
    /// <summary>Takes the left button's down/up pair and raises Click.</summary>
    public class ButtonBase : ContentControl
    {
        private bool _pressed;
        public event RoutedEventHandler Click;
        internal override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!IsEnabled) return;
            _pressed = true;
            e.Handled = true;
        }
        internal override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (!_pressed) return;
            _pressed = false;
            e.Handled = true;
            if (IsEnabled) OnClick();
        }
        protected virtual void OnClick() { Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this }); }
    }

    public class ToggleButton : ButtonBase
    {
        public bool? IsChecked { get; set; } = false;
        /// <summary>IsChecked flips first, then Click is raised.</summary>
        protected override void OnClick()
        {
            OnToggle();
            base.OnClick();
        }
        /// <summary>
        /// IsChecked goes from true to false and from false or null to true, never to null as a
        /// three-state Silverlight toggle can, and no Checked or Unchecked event is raised.
        /// </summary>
        protected virtual void OnToggle() { IsChecked = !(IsChecked == true); }
    }

    public class RangeBase : Control
    {
        /// <summary>
        /// Changing Minimum or Maximum does not re-clamp Value here, whereas Silverlight coerces
        /// Value into the new range.
        /// </summary>
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 1;
        private double _value;
        public double Value
        {
            get { return _value; }
            set
            {
                double v = Math.Max(Minimum, Math.Min(Maximum, value));
                if (v == _value) return;
                double old = _value;
                _value = v;
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(old, v) { OriginalSource = this });
            }
        }
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
    }

    /// <summary>Items control that keeps SelectedIndex and SelectedItem in step, and raises
    /// SelectionChanged on every change, also when the selected item is removed.</summary>
    public class Selector : ItemsControl
    {
        private int _selectedIndex = -1;
        private object _selectedItem;
        public event SelectionChangedEventHandler SelectionChanged;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { Select(value < 0 || value >= Items.Count ? -1 : value); }
        }
        public object SelectedItem
        {
            get { return _selectedItem; }
            set { Select(value == null ? -1 : Items.IndexOf(value)); }
        }
        private void Select(int index)
        {
            object old = _selectedItem;
            _selectedIndex = index;
            _selectedItem = index < 0 ? null : Items[index];
            for (int i = 0; i < Containers.Count; i++)
            {
                var item = Containers[i] as ListBoxItem;
                if (item != null) item.IsSelected = i == index;
                var tab = Containers[i] as TabItem;
                if (tab != null) tab.IsSelected = i == index;
            }
            if (ReferenceEquals(old, _selectedItem)) return;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(
                old == null ? new List<object>() : new List<object> { old },
                _selectedItem == null ? new List<object>() : new List<object> { _selectedItem }) { OriginalSource = this });
        }
        internal override void OnItemsChanged()
        {
            base.OnItemsChanged();
            if (_selectedItem == null) return;
            int index = Items.IndexOf(_selectedItem);
            if (index < 0) Select(-1);
            else _selectedIndex = index;
        }
    }
}

namespace System.Windows.Controls
{
    public class Button : ButtonBase { }

    /// <summary>Navigates the Frame named by TargetName (else the Frame it is shown in) to its relative
    /// NavigateUri; an absolute one opens in the browser.</summary>
    public class HyperlinkButton : ButtonBase
    {
        public Uri NavigateUri { get; set; }
        public string TargetName { get; set; }
        protected override void OnClick()
        {
            base.OnClick();
            if (NavigateUri == null) return;
            if (NavigateUri.IsAbsoluteUri) { Browser.HtmlPage.Window.Navigate(NavigateUri, TargetName ?? "_self"); return; }
            Frame frame = null;
            if (!string.IsNullOrEmpty(TargetName)) frame = FindName(TargetName) as Frame;
            for (DependencyObject d = Parent; frame == null && d != null; d = (d as FrameworkElement)?.Parent) frame = d as Frame;
            frame?.Navigate(NavigateUri);
        }
    }

    public class CheckBox : ToggleButton { }

    public class Slider : RangeBase { }

    /// <summary>Checking a radio button clears the others of its group (or of its panel).</summary>
    public class RadioButton : ToggleButton
    {
        public string GroupName { get; set; }
        protected override void OnToggle()
        {
            IsChecked = true;
            DependencyObject top = this;
            while ((top as FrameworkElement)?.Parent is FrameworkElement) top = ((FrameworkElement)top).Parent;
            var scope = string.IsNullOrEmpty(GroupName) ? Parent as UIElement : top as UIElement;
            if (scope == null) return;
            foreach (var rb in Tree.Descendants(scope, false).OfType<RadioButton>())
                if (rb != this && rb.GroupName == GroupName && (!string.IsNullOrEmpty(GroupName) || rb.Parent == Parent))
                    rb.IsChecked = false;
        }
    }



    public enum ScrollBarVisibility { Disabled, Auto, Hidden, Visible }

    /// <summary>A scroll viewer without layout: a list's one scrolls in items (ExtentHeight is the item
    /// count, ViewportHeight the items that fit); any other one has nothing to scroll.</summary>
    public class ScrollViewer : ContentControl
    {
        internal ListBox Owner;
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }
        public double VerticalOffset { get; private set; }
        public double ExtentHeight { get { return Owner != null ? Owner.Items.Count : ActualHeight; } }
        /// <summary>
        /// Each item counts as 40 pixels whatever its real height: a list 130 high shows
        /// floor(130/40) = 3 items, so with 10 items ScrollToVerticalOffset stops at 7.
        /// </summary>
        public double ViewportHeight { get { return Owner != null ? Math.Max(1, Math.Floor(Owner.ActualHeight / ListBox.ItemHeight)) : ActualHeight; } }
        public void ScrollToVerticalOffset(double offset) { VerticalOffset = Math.Max(0, Math.Min(offset, ExtentHeight - ViewportHeight)); }
        public void ScrollToTop() { VerticalOffset = 0; }
    }

    /// <summary>The items of an items control; it hears of every change.</summary>
    public sealed class ItemCollection : Collection<object>
    {
        private readonly ItemsControl _owner;
        internal ItemCollection(ItemsControl owner) { _owner = owner; }
        internal bool Quiet;
        /// <summary>
        /// Changes made straight to Items while ItemsSource is set are accepted here; Silverlight
        /// throws InvalidOperationException for them.
        /// </summary>
        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); if (!Quiet) _owner.OnItemsChanged(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); if (!Quiet) _owner.OnItemsChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); if (!Quiet) _owner.OnItemsChanged(); }
        protected override void ClearItems() { base.ClearItems(); if (!Quiet) _owner.OnItemsChanged(); }
    }

    [Markup.ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public ItemsControl() { Items = new ItemCollection(this); }
        public ItemCollection Items { get; private set; }
        public DataTemplate ItemTemplate { get; set; }
        public string DisplayMemberPath { get; set; }
        private IEnumerable _itemsSource;
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                Items.Quiet = true;
                Items.Clear();
                // The source is copied once: later changes to an ObservableCollection given as
                // ItemsSource never reach Items, whereas Silverlight follows
                // INotifyCollectionChanged.
                if (value != null) foreach (var item in value) Items.Add(item);
                Items.Quiet = false;
                OnItemsChanged();
            }
        }

        /// <summary>The element shown for each item: the item itself when it is an element.</summary>
        internal readonly List<FrameworkElement> Containers = new List<FrameworkElement>();
        private readonly Dictionary<object, FrameworkElement> _generated = new Dictionary<object, FrameworkElement>();

        internal virtual void OnItemsChanged()
        {
            var now = new List<FrameworkElement>();
            foreach (var item in Items)
            {
                var fe = item as FrameworkElement;
                if (fe == null && !_generated.TryGetValue(item, out fe))
                {
                    var container = NewContainer();
                    container.Content = ItemTemplate != null ? (object)ItemTemplate.LoadContent() : DisplayText(item);
                    _generated[item] = fe = container;
                    if (ItemTemplate != null) container.DataContext = item;
                }
                now.Add(fe);
            }
            foreach (var old in Containers.Where(c => !now.Contains(c)).ToList()) Orphan(old);
            foreach (var key in _generated.Keys.Where(k => !Items.Contains(k)).ToList()) _generated.Remove(key);
            var added = now.Where(c => !Containers.Contains(c)).ToList();
            Containers.Clear();
            Containers.AddRange(now);
            foreach (var c in added) Adopt(c);
        }
        internal virtual ContentControl NewContainer() { return new ContentControl(); }
        private string DisplayText(object item)
        {
            if (string.IsNullOrEmpty(DisplayMemberPath)) return item?.ToString();
            // DisplayMemberPath is read as one property name only; a dotted path that Silverlight
            // would follow finds no property and falls back to ToString.
            var p = item.GetType().GetProperty(DisplayMemberPath);
            return p == null ? item.ToString() : p.GetValue(item)?.ToString();
        }
        internal override IEnumerable<UIElement> ChildElements() { return Containers; }
    }

    public class ListBoxItem : ContentControl
    {
        /// <summary>
        /// A plain property here: setting it does not change the owning list's selection, as it
        /// does in Silverlight.
        /// </summary>
        public bool IsSelected { get; set; }
    }

    /// <summary>A list box; its template part "ScrollViewer" scrolls in items.</summary>
    public class ListBox : Selector
    {
        internal const double ItemHeight = 40;
        private readonly ScrollViewer _scrollViewer;
        public ListBox() { _scrollViewer = new ScrollViewer { Owner = this, Parent = this }; }
        /// <summary>
        /// Only the part named ScrollViewer exists; any other name gives null, while Silverlight
        /// looks it up in the applied template.
        /// </summary>
        protected internal override DependencyObject GetTemplateChild(string childName) { return childName == "ScrollViewer" ? _scrollViewer : null; }
        internal override ContentControl NewContainer() { return new ListBoxItem(); }
        public void ScrollIntoView(object item)
        {
            int index = Items.IndexOf(item);
            if (index < 0) return;
            if (index < _scrollViewer.VerticalOffset) _scrollViewer.ScrollToVerticalOffset(index);
            else if (index >= _scrollViewer.VerticalOffset + _scrollViewer.ViewportHeight) _scrollViewer.ScrollToVerticalOffset(index - _scrollViewer.ViewportHeight + 1);
        }
    }

    public class ComboBoxItem : ListBoxItem { }

    public class ComboBox : Selector
    {
        internal override ContentControl NewContainer() { return new ComboBoxItem(); }
    }

    public class TabItem : ContentControl
    {
        private object _header;
        public object Header { get { return _header; } set { Orphan(_header); _header = value; Adopt(value); } }
        public bool IsSelected { get; set; }
    }

    /// <summary>A tab control; as Silverlight's, it selects an item as soon as it has one.</summary>
    public class TabControl : Selector
    {
        internal override ContentControl NewContainer() { return new TabItem(); }
        internal override void OnItemsChanged()
        {
            base.OnItemsChanged();
            if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0;
        }
    }

    /// <summary>A child window: Show() opens it in the host, DialogResult closes it.</summary>
    public class ChildWindow : ContentControl
    {
        public object Title { get; set; }
        private bool? _dialogResult;
        public bool? DialogResult { get { return _dialogResult; } set { _dialogResult = value; Close(); } }
        public void Show() { PluginHost.OpenWindow(this); }
        public void Close() { PluginHost.CloseWindow(this); }
    }
}

namespace System.Windows
{
    public static class MessageBox
    {
        /// <summary>Prints the text through the host; the user's answer is always OK.</summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            PluginHost.ShowMessage(messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    public static class VisualStateManager
    {
        /// <summary>Records the state; there are no templates to change.</summary>
        public static bool GoToState(Controls.Control control, string stateName, bool useTransitions)
        {
            control.VisualState = stateName;
            return true;
        }
    }

    /// <summary>Application: Current, Startup, UnhandledException, RootVisual, Resources, LoadComponent.</summary>
    public class Application
    {
        public Application() { Current = this; }
        public static Application Current { get; private set; }
        public event StartupEventHandler Startup;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        private UIElement _rootVisual;
        public UIElement RootVisual
        {
            get { return _rootVisual; }
            set { _rootVisual = value; PluginHost.PostLoaded(value as FrameworkElement); }
        }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public static void LoadComponent(object component, Uri resourceLocator) { XamlLoader.LoadComponent(component, resourceLocator); }

        internal void RaiseStartup(IDictionary<string, string> initParams) { Startup?.Invoke(this, new StartupEventArgs(initParams)); }
        internal bool RaiseUnhandledException(Exception e)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(e, false);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }
}
