#pragma warning disable 1591

namespace Telririx.SmoothNooz {
    
    
    /// <summary>
    /// NewsScape
    /// </summary>
    public partial class NewsScape : System.Windows.Controls.Page {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.ColumnDefinition LeftPanelColumn;
        
        internal System.Windows.Controls.ColumnDefinition RightPanelColumn;
        
        internal System.Windows.Controls.Grid StoriesPanelGrid;
        
        internal System.Windows.Controls.ComboBox StoryPaneDisplayModeCBox;
        
        internal System.Windows.Controls.ComboBoxItem StoriesByDeskCbi;
        
        internal System.Windows.Controls.ComboBoxItem StoriesBySectionCbi;
        
        internal System.Windows.Controls.ComboBoxItem ShowPageThumbsCbi;
        
        internal System.Windows.Controls.ComboBox HeadlineStoryViewOptionCBox;
        
        internal System.Windows.Controls.ComboBoxItem HeadlinesOnlyCbi;
        
        internal System.Windows.Controls.ComboBoxItem HeadlinesAndSummaryCbi;
        
        internal System.Windows.Controls.ComboBoxItem SummaryUnderMouseCbi;
        
        internal System.Windows.Controls.ComboBoxItem SummaryInTooltipCbi;
        
        internal System.Windows.Controls.TabControl StoryPaneTabControl;
        
        internal System.Windows.Controls.Image SmoothNoozLogo;
        
        internal System.Windows.Controls.Image TelririxLogo;
        
        internal System.Windows.Controls.Grid NewsScapeGrid;
        
        internal System.Windows.Controls.Image PageHeaderImage;
        
        internal System.Windows.Controls.TabControl PagesTabControl;
        
        internal System.Windows.Controls.TabItem PageScapeTab;
        
        internal System.Windows.Controls.Grid msiGrid;
        
        internal System.Windows.Controls.MultiScaleImage msiScape;
        
        internal System.Windows.Controls.Canvas canvasMsiHighlights;
        
        internal System.Windows.Controls.Grid DeepZoomControls;
        
        internal System.Windows.Controls.Button PrevPageBtn;
        
        internal System.Windows.Controls.Image PrevPageBtnImage;
        
        internal System.Windows.Controls.Button NextPageBtn;
        
        internal System.Windows.Controls.Image NextPageBtnImage;
        
        internal System.Windows.Controls.Button ZoomInBtn;
        
        internal System.Windows.Controls.Image ZoomInBtnImage;
        
        internal System.Windows.Controls.Button ZoomOutBtn;
        
        internal System.Windows.Controls.Image ZoomOutBtnImage;
        
        internal System.Windows.Controls.Button ZoomAllOut;
        
        internal System.Windows.Controls.Image ZoomAllOutBtnImage;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/SmoothNoozClient;component/NewsScape.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.LeftPanelColumn = ((System.Windows.Controls.ColumnDefinition)(this.FindName("LeftPanelColumn")));
            this.RightPanelColumn = ((System.Windows.Controls.ColumnDefinition)(this.FindName("RightPanelColumn")));
            this.StoriesPanelGrid = ((System.Windows.Controls.Grid)(this.FindName("StoriesPanelGrid")));
            this.StoryPaneDisplayModeCBox = ((System.Windows.Controls.ComboBox)(this.FindName("StoryPaneDisplayModeCBox")));
            this.StoriesByDeskCbi = ((System.Windows.Controls.ComboBoxItem)(this.FindName("StoriesByDeskCbi")));
            this.StoriesBySectionCbi = ((System.Windows.Controls.ComboBoxItem)(this.FindName("StoriesBySectionCbi")));
            this.ShowPageThumbsCbi = ((System.Windows.Controls.ComboBoxItem)(this.FindName("ShowPageThumbsCbi")));
            this.HeadlineStoryViewOptionCBox = ((System.Windows.Controls.ComboBox)(this.FindName("HeadlineStoryViewOptionCBox")));
            this.HeadlinesOnlyCbi = ((System.Windows.Controls.ComboBoxItem)(this.FindName("HeadlinesOnlyCbi")));
            this.HeadlinesAndSummaryCbi = ((System.Windows.Controls.ComboBoxItem)(this.FindName("HeadlinesAndSummaryCbi")));
            this.SummaryUnderMouseCbi = ((System.Windows.Controls.ComboBoxItem)(this.FindName("SummaryUnderMouseCbi")));
            this.SummaryInTooltipCbi = ((System.Windows.Controls.ComboBoxItem)(this.FindName("SummaryInTooltipCbi")));
            this.StoryPaneTabControl = ((System.Windows.Controls.TabControl)(this.FindName("StoryPaneTabControl")));
            this.SmoothNoozLogo = ((System.Windows.Controls.Image)(this.FindName("SmoothNoozLogo")));
            this.TelririxLogo = ((System.Windows.Controls.Image)(this.FindName("TelririxLogo")));
            this.NewsScapeGrid = ((System.Windows.Controls.Grid)(this.FindName("NewsScapeGrid")));
            this.PageHeaderImage = ((System.Windows.Controls.Image)(this.FindName("PageHeaderImage")));
            this.PagesTabControl = ((System.Windows.Controls.TabControl)(this.FindName("PagesTabControl")));
            this.PageScapeTab = ((System.Windows.Controls.TabItem)(this.FindName("PageScapeTab")));
            this.msiGrid = ((System.Windows.Controls.Grid)(this.FindName("msiGrid")));
            this.msiScape = ((System.Windows.Controls.MultiScaleImage)(this.FindName("msiScape")));
            this.canvasMsiHighlights = ((System.Windows.Controls.Canvas)(this.FindName("canvasMsiHighlights")));
            this.DeepZoomControls = ((System.Windows.Controls.Grid)(this.FindName("DeepZoomControls")));
            this.PrevPageBtn = ((System.Windows.Controls.Button)(this.FindName("PrevPageBtn")));
            this.PrevPageBtnImage = ((System.Windows.Controls.Image)(this.FindName("PrevPageBtnImage")));
            this.NextPageBtn = ((System.Windows.Controls.Button)(this.FindName("NextPageBtn")));
            this.NextPageBtnImage = ((System.Windows.Controls.Image)(this.FindName("NextPageBtnImage")));
            this.ZoomInBtn = ((System.Windows.Controls.Button)(this.FindName("ZoomInBtn")));
            this.ZoomInBtnImage = ((System.Windows.Controls.Image)(this.FindName("ZoomInBtnImage")));
            this.ZoomOutBtn = ((System.Windows.Controls.Button)(this.FindName("ZoomOutBtn")));
            this.ZoomOutBtnImage = ((System.Windows.Controls.Image)(this.FindName("ZoomOutBtnImage")));
            this.ZoomAllOut = ((System.Windows.Controls.Button)(this.FindName("ZoomAllOut")));
            this.ZoomAllOutBtnImage = ((System.Windows.Controls.Image)(this.FindName("ZoomAllOutBtnImage")));
        }
    }
}

#pragma warning restore 1591
