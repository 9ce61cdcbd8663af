// Stand-in for the browser with the Silverlight plug-in: the screen as text, an element a line,
// numbered so that an unnamed element can be addressed as #N.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SilverlightStandIn.Browser
{
    internal static class Screen
    {
        public static void Render(StringBuilder sb, UIElement element, List<UIElement> numbered, int depth)
        {
            numbered.Add(element);
            var fe = element as FrameworkElement;
            var line = new StringBuilder();
            line.Append(' ', depth * 2).Append('#').Append(numbered.Count).Append(' ').Append(element.GetType().Name);
            if (!string.IsNullOrEmpty(fe?.Name)) line.Append(' ').Append(fe.Name);
            Describe(line, element);
            sb.AppendLine(line.ToString());
            if (element.Visibility == Visibility.Collapsed || fe == null) return;

            IEnumerable<UIElement> children = fe.ChildElements();
            var tabs = element as TabControl;
            if (tabs != null) children = tabs.Containers.Select(c => (UIElement)c);
            var tab = element as TabItem;
            if (tab != null) children = tab.IsSelected && tab.Content is UIElement ? new[] { (UIElement)tab.Content } : new UIElement[0];
            foreach (var child in children.ToList()) Render(sb, child, numbered, depth + 1);
        }

        private static void Describe(StringBuilder s, UIElement e)
        {
            var inv = CultureInfo.InvariantCulture;
            if (e is TextBlock tb) { Quote(s, tb.Text); Font(s, tb.FontFamily, tb.FontSize, tb.FontWeight, tb.FontStyle, tb.Foreground); }
            if (e is TextBox tx) { Quote(s, tx.Text); Font(s, tx.FontFamily, tx.FontSize, tx.FontWeight, tx.FontStyle, tx.Foreground); }
            if (e is TabItem ti) { s.Append(" header="); Quote(s, Text(ti.Header)); if (ti.IsSelected) s.Append(" selected"); }
            else if (e is ContentControl cc && cc.Content is string) Quote(s, (string)cc.Content);
            if (e is HyperlinkButton hb && hb.NavigateUri != null) s.Append(" uri=").Append(hb.NavigateUri.OriginalString);
            if (e is Control c && c.VisualState != null) s.Append(" state=").Append(c.VisualState);
            if (e is ToggleButton tg) s.Append(tg.IsChecked == true ? " checked" : " unchecked");
            if (e is Selector sel) s.Append(" selected=").Append(sel.SelectedIndex).Append('/').Append(sel.Items.Count);
            if (e is ListBox lb) s.Append(" scroll=").Append(((ScrollViewer)lb.GetTemplateChild("ScrollViewer")).VerticalOffset.ToString(inv));
            if (e is RangeBase rb) s.Append(" value=").Append(rb.Value.ToString("0.###", inv));
            if (e is Control ctl && !ctl.IsEnabled) s.Append(" disabled");
            if (e is Image img && img.Source != null) s.Append(" source=").Append(img.Source);
            if (e is MultiScaleImage msi)
                s.Append(" source=").Append((msi.Source as DeepZoomImageTileSource)?.UriSource)
                 .Append(" origin=").Append(msi.ViewportOrigin).Append(" width=").Append(msi.ViewportWidth.ToString("0.####", inv));
            if (e is Polygon pg) s.Append(" points=").Append(pg.Points.Count);
            if (e is Grid g)
            {
                if (g.ColumnDefinitions.Count > 0) s.Append(" columns=").Append(string.Join(",", g.ColumnDefinitions.Select(d => d.Width.ToString())));
            }
            var fe = e as FrameworkElement;
            if (fe != null)
            {
                if (fe.Parent is Grid && fe.Attached.ContainsKey("Grid.Column")) s.Append(" column=").Append(Grid.GetColumn(fe));
                if (!double.IsNaN(fe.Width) && !(e is Image)) s.Append(" width=").Append(fe.Width.ToString("0.#", inv));
                if (ToolTipService.GetToolTip(fe) != null) s.Append(" tooltip=").Append('"').Append(Text(ToolTipService.GetToolTip(fe))).Append('"');
            }
            if (e.Effect != null) s.Append(" glow");
            if (e.Visibility == Visibility.Collapsed) s.Append(" collapsed");
        }

        private static void Font(StringBuilder s, FontFamily family, double size, FontWeight weight, FontStyle style, Brush foreground)
        {
            if (family == null) return;
            s.Append(" font=").Append(family.Source).Append(',').Append(size.ToString(CultureInfo.InvariantCulture))
             .Append(',').Append(weight).Append(',').Append(style);
            if (foreground is SolidColorBrush b) s.Append(',').Append(b.Color);
        }

        private static void Quote(StringBuilder s, string text)
        {
            if (text == null) return;
            text = text.Replace("\r", "").Replace("\n", "\\n");
            if (text.Length > 100) text = text.Substring(0, 97) + "...";
            s.Append(" \"").Append(text).Append('"');
        }

        /// <summary>The texts shown by an element and those under it.</summary>
        internal static string Text(object o)
        {
            if (o == null) return "";
            if (o is string) return (string)o;
            if (o is TextBlock) return ((TextBlock)o).Text;
            if (o is ContentControl && ((ContentControl)o).Content is string) return (string)((ContentControl)o).Content;
            if (o is UIElement)
                return string.Join(" | ", Tree.Descendants((UIElement)o, false).Select(d => d is TextBlock ? ((TextBlock)d).Text : null).Where(t => !string.IsNullOrEmpty(t)));
            return o.ToString();
        }
    }
}
