using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telririx.MouseWheel.Silverlight;

namespace Telririx.SmoothNooz
{
    public class ListboxEx : ListBox
    {
        /// <summary>
        /// The extra wheel handling is attached only for the two Mac browser codes. Other browsers
        /// use the built-in ListBox scrolling.
        /// </summary>
        public ListboxEx()
            : base()
        {
            // Find out if it's the problematic Safari or Firefox, and if so, apply mouse wheel handling
            // so the list will actually scroll when the user rolls the mouse wheel.
            if (((Telririx.SmoothNooz.App)(Application.Current)).SubCode == App.SubCodes.MacSafari ||
                ((Telririx.SmoothNooz.App)(Application.Current)).SubCode == App.SubCodes.MacFirefox)
            {
                MouseWheelSupport oAMWS = new MouseWheelSupport(this, null);
                oAMWS.MouseWheelMoved += new EventHandler<AltMouseWheelEventArgs>(AltMouseWheelSupport_MouseWheelMoved);
            }
        }

        // Allow outside objects to tap in on mouse wheel events without needing to access the individual event
        public delegate void MouseWheelEventHandler(object sender, AltMouseWheelEventArgs e);
        /// <summary>
        /// This event is raised only when the Mac wheel support was attached in the constructor.
        /// Elsewhere it never fires.
        /// </summary>
        public event MouseWheelEventHandler OnMouseWheelEvent;

        private void AltMouseWheelSupport_MouseWheelMoved(object sender, AltMouseWheelEventArgs e)
        {
            // relay out the same safer event
            if (OnMouseWheelEvent != null) OnMouseWheelEvent(this, e);
        }

        public ScrollViewer ScrollViewer
        {
            get
            {
                // Returns null before the template is applied, or when the template has no part
                // named "ScrollViewer".
                return (GetTemplateChild("ScrollViewer") as ScrollViewer);
            }
        }
    }

}
