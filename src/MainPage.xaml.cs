/*
 * Hosts the application's main page. The constructor keeps the startup parameters, logs a
 * milestone, builds the UI and adds wheel scrolling for two Mac browser subcodes. After each
 * navigation of the content frame, the matching hyperlink in the links panel is shown as active
 * and the others as inactive. A failed navigation opens an error window. Publication combo box
 * selections are passed on to subscribers of a public event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Resources;

using Telririx.MouseWheel.Silverlight;

namespace Telririx.SmoothNooz
{
    public partial class MainPage : UserControl
    {
        public IDictionary<string,string> InitParams {
            get { return _initParams; }
        }
        private IDictionary<string,string> _initParams = null;

        public MainPage(IDictionary<string,string> initParams)
        {
            _initParams = initParams;
            var app = Application.Current as App;
            app.AddMilestoneLogLine ("MainPage Loading");
            InitializeComponent();
            // Runs after InitializeComponent, so the page's scroll viewers already exist when
            // wheel support is attached to this page.
            if (app.SubCode == App.SubCodes.MacSafari || app.SubCode == App.SubCodes.MacFirefox)
                ScrollViewerMouseWheelSupport.Initialize (this,MouseWheelAssociationMode.ScrollViewer);
        }

        /// <summary>
        /// Sets the source of the header image for the publication.
        /// </summary>
        /// <param name="uri">The URI of the publication's header image</param>
        public void SetPageHeaderImage(Uri uri)
        {
            HeaderImage.Source = new BitmapImage(uri);
        }

        /// <summary>
        /// Highlights the links with their respective URIs.
        /// </summary>
        /// <param name="sender">ContentFrame</param>
        /// <param name="e">eventargs for the page</param>
        private void ContentFrame_Navigated(object sender, NavigationEventArgs e)
        {
            foreach (UIElement child in LinksStackPanel.Children)
            {
                HyperlinkButton hb = child as HyperlinkButton;
                // Children that are not hyperlink buttons, or that have no NavigateUri, are
                // skipped and keep their state.
                if (hb != null && hb.NavigateUri != null)
                {
                    // The URIs are compared as exact strings. For example, "/Home" and "/home?x=1"
                    // do not match, so that link stays inactive.
                    if (hb.NavigateUri.ToString().Equals(e.Uri.ToString()))
                    {
                        VisualStateManager.GoToState(hb, "ActiveLink", true);
                    }
                    else
                    {
                        VisualStateManager.GoToState(hb, "InactiveLink", true);
                    }
                }
            }
        }

        public delegate void PubSelectionChangedEventHandler (object objsrc,SelectionChangedEventArgs e);
        public event PubSelectionChangedEventHandler OnPubSelectionChanged;
        private void PublicationList_ComboBox_SelectionChanged(object sender,SelectionChangedEventArgs e)
        {
			// With no subscribers the selection change is dropped. The page, not the combo box, is
			// passed as the sender.
			if (OnPubSelectionChanged != null)
				OnPubSelectionChanged (this,e);
        }

        private void ContentFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
        	// Marks the failure as handled so the frame does not raise it further. The window is
        	// given the URI that failed.
        	e.Handled = true;
            var errorWin = new ErrorWindow(e.Uri);
			errorWin.Show();
        }
	}
}
