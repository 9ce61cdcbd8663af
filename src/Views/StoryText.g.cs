#pragma warning disable 1591

namespace Telririx.SmoothNooz.Views {
    
    
    /// <summary>
    /// StoryText
    /// </summary>
    public partial class StoryText : System.Windows.Controls.Page {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Border PublicationInfoBorder;
        
        internal System.Windows.Controls.Grid PublicationInfoGroup;
        
        internal System.Windows.Controls.TextBlock PubDateTextBlock;
        
        internal System.Windows.Controls.TextBlock PublicationTextBlock;
        
        internal System.Windows.Controls.TextBlock SectionAndPageBlock;
        
        internal System.Windows.Controls.Grid MainTextGrid;
        
        internal System.Windows.Controls.Grid StoryGrid;
        
        internal System.Windows.Controls.TextBox HeadlineTextBox;
        
        internal System.Windows.Controls.TextBox BylineTextBox;
        
        internal System.Windows.Controls.TextBox StoryTextBox;
        
        internal System.Windows.Controls.Grid WidthSliderGrid;
        
        internal System.Windows.Controls.Slider WidthSlider;
        
        internal System.Windows.Controls.HyperlinkButton ReturnToNewsScapeLink;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/SmoothNoozClient;component/Views/StoryText.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.PublicationInfoBorder = ((System.Windows.Controls.Border)(this.FindName("PublicationInfoBorder")));
            this.PublicationInfoGroup = ((System.Windows.Controls.Grid)(this.FindName("PublicationInfoGroup")));
            this.PubDateTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("PubDateTextBlock")));
            this.PublicationTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("PublicationTextBlock")));
            this.SectionAndPageBlock = ((System.Windows.Controls.TextBlock)(this.FindName("SectionAndPageBlock")));
            this.MainTextGrid = ((System.Windows.Controls.Grid)(this.FindName("MainTextGrid")));
            this.StoryGrid = ((System.Windows.Controls.Grid)(this.FindName("StoryGrid")));
            this.HeadlineTextBox = ((System.Windows.Controls.TextBox)(this.FindName("HeadlineTextBox")));
            this.BylineTextBox = ((System.Windows.Controls.TextBox)(this.FindName("BylineTextBox")));
            this.StoryTextBox = ((System.Windows.Controls.TextBox)(this.FindName("StoryTextBox")));
            this.WidthSliderGrid = ((System.Windows.Controls.Grid)(this.FindName("WidthSliderGrid")));
            this.WidthSlider = ((System.Windows.Controls.Slider)(this.FindName("WidthSlider")));
            this.ReturnToNewsScapeLink = ((System.Windows.Controls.HyperlinkButton)(this.FindName("ReturnToNewsScapeLink")));
        }
    }
}

#pragma warning restore 1591
