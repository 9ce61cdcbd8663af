using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

namespace Telririx.MouseWheel.Silverlight
{
    /// <summary>
    /// A wheel notch read from the page's DOM: WheelDelta is positive for up, and MousePointOnXap is
    /// the mouse's point in the plug-in.
    /// </summary>
    public class AltMouseWheelEventArgs : EventArgs
    {
        public AltMouseWheelEventArgs(double wheelDelta, Point mousePointOnXap)
        {
            WheelDelta = wheelDelta;
            MousePointOnXap = mousePointOnXap;
        }

        public double WheelDelta { get; private set; }
        public Point MousePointOnXap { get; private set; }
    }

    public enum MouseWheelAssociationMode { ScrollViewer };

    /// <summary>
    /// Where the plug-in gets no wheel events (Safari and Firefox on the Mac) the page's DOM does:
    /// DOMMouseScroll (Firefox; detail counts down) and mousewheel (Safari; wheelDelta counts up).
    /// While the mouse is over the element, each one is raised as MouseWheelMoved with the element
    /// as the sender.
    /// </summary>
    public class MouseWheelSupport
    {
        private readonly FrameworkElement _element;
        private bool _isMouseOver;
        private Point _mousePoint;

        public event EventHandler<AltMouseWheelEventArgs> MouseWheelMoved;

        /// <summary>
        /// While the mouse is also over a nested element with its own support, that one gets the
        /// wheel and the parent does not.
        /// </summary>
        public MouseWheelSupport(FrameworkElement element, MouseWheelSupport parent)
        {
            _element = element;
            Parent = parent;
            element.MouseEnter += (s, e) => { _isMouseOver = true; _mousePoint = e.GetPosition(null); };
            element.MouseMove += (s, e) => { _mousePoint = e.GetPosition(null); LastMouseSource = e.OriginalSource; };
            element.MouseLeave += (s, e) => { _isMouseOver = false; };
            HtmlPage.Window.AttachEvent("DOMMouseScroll", OnDomMouseWheel);
            HtmlPage.Window.AttachEvent("mousewheel", OnDomMouseWheel);
        }

        public MouseWheelSupport Parent { get; private set; }
        internal object LastMouseSource { get; private set; }
        private bool _childHandled;

        private void OnDomMouseWheel(object sender, HtmlEventArgs e)
        {
            if (!_isMouseOver)
                return;
            if (_childHandled)
            {
                _childHandled = false;
                return;
            }
            double delta = (e.EventType == "DOMMouseScroll")
                ? -Convert.ToDouble(e.EventObject.GetProperty("detail"))
                : Convert.ToDouble(e.EventObject.GetProperty("wheelDelta"));
            if (Parent != null)
                Parent._childHandled = true;
            if (MouseWheelMoved != null)
                MouseWheelMoved(_element, new AltMouseWheelEventArgs(delta, _mousePoint));
            e.PreventDefault();
        }
    }

    /// <summary>
    /// Gives the scroll viewers under an element wheel support: a wheel over one scrolls it.
    /// </summary>
    public static class ScrollViewerMouseWheelSupport
    {
        public static void Initialize(FrameworkElement rootElement, MouseWheelAssociationMode mode)
        {
            MouseWheelSupport support = new MouseWheelSupport(rootElement, null);
            support.MouseWheelMoved += (s, e) =>
            {
                for (FrameworkElement fe = support.LastMouseSource as FrameworkElement; fe != null && fe != rootElement; fe = fe.Parent as FrameworkElement)
                {
                    ScrollViewer sv = fe as ScrollViewer;
                    if (sv != null)
                    {
                        sv.ScrollToVerticalOffset(sv.VerticalOffset - e.WheelDelta);
                        return;
                    }
                }
            };
        }
    }
}
