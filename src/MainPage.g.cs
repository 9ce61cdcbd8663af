#pragma warning disable 1591

namespace Telririx.SmoothNooz {
    
    
    /// <summary>
    /// MainPage
    /// </summary>
    public partial class MainPage : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Border ContentBorder;
        
        internal System.Windows.Controls.Frame ContentFrame;
        
        internal System.Windows.Controls.Grid NavigationGrid;
        
        internal System.Windows.Controls.Border BrandingBorder;
        
        internal System.Windows.Controls.StackPanel BrandingStackPanel;
        
        internal System.Windows.Controls.Image HeaderImage;
        
        internal System.Windows.Controls.Border LinksBorder;
        
        internal System.Windows.Controls.StackPanel LinksStackPanel;
        
        internal System.Windows.Controls.ComboBox PublicationListCBox;
        
        internal System.Windows.Controls.HyperlinkButton Link1;
        
        internal System.Windows.Shapes.Rectangle Divider1;
        
        internal System.Windows.Controls.HyperlinkButton Link2;
        
        internal System.Windows.Shapes.Rectangle Divider2;
        
        internal System.Windows.Controls.HyperlinkButton Link3;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SmoothNoozClient;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ContentBorder = ((System.Windows.Controls.Border)(this.FindName("ContentBorder")));
            this.ContentFrame = ((System.Windows.Controls.Frame)(this.FindName("ContentFrame")));
            this.NavigationGrid = ((System.Windows.Controls.Grid)(this.FindName("NavigationGrid")));
            this.BrandingBorder = ((System.Windows.Controls.Border)(this.FindName("BrandingBorder")));
            this.BrandingStackPanel = ((System.Windows.Controls.StackPanel)(this.FindName("BrandingStackPanel")));
            this.HeaderImage = ((System.Windows.Controls.Image)(this.FindName("HeaderImage")));
            this.LinksBorder = ((System.Windows.Controls.Border)(this.FindName("LinksBorder")));
            this.LinksStackPanel = ((System.Windows.Controls.StackPanel)(this.FindName("LinksStackPanel")));
            this.PublicationListCBox = ((System.Windows.Controls.ComboBox)(this.FindName("PublicationListCBox")));
            this.Link1 = ((System.Windows.Controls.HyperlinkButton)(this.FindName("Link1")));
            this.Divider1 = ((System.Windows.Shapes.Rectangle)(this.FindName("Divider1")));
            this.Link2 = ((System.Windows.Controls.HyperlinkButton)(this.FindName("Link2")));
            this.Divider2 = ((System.Windows.Shapes.Rectangle)(this.FindName("Divider2")));
            this.Link3 = ((System.Windows.Controls.HyperlinkButton)(this.FindName("Link3")));
        }
    }
}

#pragma warning restore 1591
