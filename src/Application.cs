/*
 * Reads option switches from the host page's query string, classifies Mac browsers into a
 * sub-code, and builds the main page as the root visual when startup fires. The nested Preferences
 * class holds six numbered fonts created by its constructor, plus story-pane and text-page
 * settings. Its constructor first seeds defaults and then overlays whatever isolated application
 * storage holds; Update writes the same keys back and saves only on request. Font roles are kept
 * as indices into the font list and resolved through GetPreferenceFont. Startup milestones are
 * collected in a string builder only when the LoadTimes switch is present.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.IO.IsolatedStorage;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;

using static Telririx.SmoothNooz.NewsScape;

namespace Telririx.SmoothNooz
{
    public partial class App : Application
    {
        /// <summary>
        /// Each switch is a distinct bit, so they combine with |= and are tested by masking against
        /// zero; for example a query holding both TraceStartup and Info yields 0x0005.
        /// </summary>
        [Flags]
        public enum AppOptions {	AppOptionTraceStartup = 0x0001,
                                    AppOptionLoadTimes    = 0x0002,
                                    AppOptionBrowserInfo  = 0x0004};
        
        /// <summary>
        /// Chosen in Application_Startup: Normal unless the platform starts with Mac, then
        /// MacSafari or MacFirefox according to the user agent.
        /// </summary>
        public enum SubCodes {Normal, MacSafari, MacFirefox};
        
        /// <summary>
        /// Static and shared by the whole process; filled by the App constructor before the Startup
        /// event, so GetAppOptions returns the final switches from then on.
        /// </summary>
        protected static AppOptions _appOptions = 0;
        /// <summary>
        /// Null until Application_Startup creates the page and installs it as RootVisual.
        /// </summary>
        public static MainPage _mainPage = null;
        /// <summary>
        /// Field initializers run before the App constructor body, so stored preferences are
        /// already loaded when the constructor parses the query string.
        /// </summary>
        public Preferences _preferences = new Preferences();
       
        public class Preferences
        {
            public enum StoriesPaneSide {Left,Right};
            public enum StoryPaneDisplayMode {BySection,ByDesk,PageThumbs};
            
            /// <summary>
            /// One configurable font; setters raise PropertyChanged so bound views refresh. A null
            /// property name signals that every property may have changed, which covers the derived
            /// Name, FamilyAsFamily and ColorAsBrush values.
            /// </summary>
            public class PreferenceFont : INotifyPropertyChanged
            {
                private int _defnum;
                private string _name;
                private string _family;
                private int _size;
                private FontWeight _weight;
                private FontStyle _style;
                private Color _fontcolor;
                /// <summary>
                /// Name is derived from the number, so renumbering a font also changes every
                /// isolated storage key built from that name.
                /// </summary>
                private void SetDefNumber(int number)
                {
                    _defnum = number;
                    _name = MakeName(_defnum);
                    OnPropertyChanged(new PropertyChangedEventArgs(null));
                }
                
                /// <summary>
                /// The display number is one-based: defNumber 0 gives "Font 1". The result prefixes
                /// the storage keys such as "Font 1 Size", so changing the format would stop stored
                /// values from being found.
                /// </summary>
                public static string MakeName(int defNumber)
                {
                    return string.Format("Font {0}", defNumber+1);
                }

                /// <summary>
                /// Only red, green and blue are kept; alpha is not stored.
                /// </summary>
                public static byte[] ColorToBytes(Color color)
                {
                    return new byte[] { color.R, color.G, color.B };
                }
                /// <summary>
                /// Expects the three-byte layout written by ColorToBytes and forces alpha to 0xff,
                /// so a round trip always yields an opaque colour. The assert only runs in debug
                /// builds; a shorter array makes the indexing throw.
                /// </summary>
                public static Color BytesToColor(byte[] bytes)
                {
                    Debug.Assert(bytes.Length == 3);

                    Color color = new Color { A=0xff, R=bytes[0], G=bytes[1], B=bytes[2] };
                    return color;
                }

                public int    DefNumber     { get { return _defnum; }  set { SetDefNumber(value); } }
                public string Name          { get { return _name;   } }
                public string Family        { get { return _family; }  set { _family = value; OnPropertyChanged(new PropertyChangedEventArgs(null));} }
                /// <summary>
                /// Creates a new FontFamily on every read instead of caching one.
                /// </summary>
                public FontFamily FamilyAsFamily { get { return new FontFamily(_family); } }
                public int    Size          { get { return _size;   }  set { _size = value; OnPropertyChanged(new PropertyChangedEventArgs("Size"));} }
                public FontWeight Weight    { get { return _weight; }  set { _weight = value; OnPropertyChanged(new PropertyChangedEventArgs("Weight")); }}
                public FontStyle Style      { get { return _style;  }  set { _style = value; OnPropertyChanged(new PropertyChangedEventArgs("Style")); }}
                public Color Color          { get { return _fontcolor;} set { _fontcolor = value; OnPropertyChanged(new PropertyChangedEventArgs(null)); } }
                /// <summary>
                /// Creates a new brush on every read, which reflects the current colour.
                /// </summary>
                public Brush ColorAsBrush   { get { return new SolidColorBrush(_fontcolor); } }
                /// <summary>
                /// The colour is written straight to the field, so it starts as black without
                /// raising a change event.
                /// </summary>
                public PreferenceFont(int defnum, string family, int size, FontWeight weight, FontStyle style)
                {
                    this.DefNumber = defnum;
                    this.Family = family;
                    this.Size = size;
                    this.Weight = weight;
                    this.Style = style;
                    _fontcolor = Colors.Black;
                }

                public event PropertyChangedEventHandler PropertyChanged;
                public void OnPropertyChanged(PropertyChangedEventArgs args)
                {
                    if (null != PropertyChanged)
                    {
                        PropertyChanged(this, args);
                    }
                }
            }

            public bool Changed { get; set; }
            
            /* "current page" fonts */
            public int    StoryPane_HeadlineFontDefNum              { get; set; }
            public int    StoryPane_StoryFontDefNum                 { get; set; }
            public int    StoryPane_BylineFontDefNum                { get; set; }
        
            /* "stories by section" text page fonts */
            public int    StoryTextPage_HeadlineFontDefNum          { get; set; }
            public int    StoryTextPage_BylineFontDefNum            { get; set; }
            public int    StoryTextPage_StoryFontDefNum             { get; set; }
            public int    StoryTextPage_PubDateFontDefNum           { get; set; }
            public int    StoryTextPage_PublicationFontDefNum       { get; set; }
            public int    StoryTextPage_SectionAndPageFontDefNum    { get; set; }
			
            /// <summary>
            /// List position equals DefNumber for the fonts the constructor adds, which is what
            /// lets GetPreferenceFont index by number.
            /// </summary>
            public ObservableCollection<PreferenceFont> _listPreferenceFonts = new ObservableCollection<PreferenceFont>();
			
            public StoriesPaneSide          StoryPane_Position			{ get; set; }
            public StoryPaneDisplayMode     StoryPane_DisplayMode		{ get; set; }
            public bool                     StoryPane_ShowByline		{ get; set; }
            public bool                     StoryPane_MouseBehavior_ZoomOnHover			{ get; set; }
            
            /* "text pages" fonts and options */
            public double StoryText_WidthPct							{ get; set; }


            /// <summary>
            /// Returns null only for an empty list. An index at or past the end asserts in debug
            /// builds and falls back to font 0; with six fonts, defnum 6 returns "Font 1". Negative
            /// indices are not checked here.
            /// </summary>
            public PreferenceFont GetPreferenceFont(int defnum)
            {
                if (0 == _listPreferenceFonts.Count)
                {
                    Debug.Assert(false);
                    return null;
                }

                if (defnum >= _listPreferenceFonts.Count)
                {
                    Debug.Assert(false);
                    return _listPreferenceFonts[0];
                }

                return _listPreferenceFonts[defnum];
            }
            
            /// <summary>
            /// The order matters: fonts are created before stored font values are applied, and role
            /// defaults are assigned before stored role values override them. The two try blocks
            /// keep a font-loading failure from skipping the pane settings.
            /// </summary>
            public Preferences()
            {
                Changed = false;
                
                PreferenceFont preferenceFont;

                preferenceFont = new PreferenceFont(0,"Arial Black",12,FontWeights.Normal,FontStyles.Normal);
                _listPreferenceFonts.Add(preferenceFont);
                preferenceFont = new PreferenceFont(1,"Verdana",11,FontWeights.Normal,FontStyles.Normal);
                _listPreferenceFonts.Add(preferenceFont);
                preferenceFont = new PreferenceFont(2,"Verdana",11,FontWeights.Normal,FontStyles.Italic);
                _listPreferenceFonts.Add(preferenceFont);
                preferenceFont = new PreferenceFont(3,"Arial Black",20,FontWeights.Normal,FontStyles.Normal);
                _listPreferenceFonts.Add(preferenceFont);
                preferenceFont = new PreferenceFont(4,"Verdana",12,FontWeights.Normal,FontStyles.Normal);
                _listPreferenceFonts.Add(preferenceFont);
                preferenceFont = new PreferenceFont(5,"Verdana",12,FontWeights.Normal,FontStyles.Italic);
                _listPreferenceFonts.Add(preferenceFont);

                // An exception partway through stops loading the remaining fonts, but values
                // already applied to earlier fonts stay in place.
                try
                {
                    foreach (PreferenceFont pf in _listPreferenceFonts)
                    {
                        string family;
                        // Keys take the form "Font 1 Family", built from the font's derived Name.
                        if (IsolatedStorageSettings.ApplicationSettings.TryGetValue(string.Format("{0} Family",pf.Name), out family))
                            pf.Family = family;
                        string weight;
                        if (IsolatedStorageSettings.ApplicationSettings.TryGetValue(string.Format("{0} Weight", pf.Name), out weight))
                        {
                            // Weight is stored as the FontWeight text written by Update; only the
                            // Bold text is recognised, and any other stored text maps to Normal.
                            if (weight == FontWeights.Bold.ToString())
                                pf.Weight = FontWeights.Bold;
                            else
                                pf.Weight = FontWeights.Normal;
                        }
                        string style;
                        if (IsolatedStorageSettings.ApplicationSettings.TryGetValue(string.Format("{0} Style", pf.Name), out style))
                        {
                            // Style works the same way: only the Italic text is recognised, and
                            // anything else becomes Normal.
                            if (style == FontStyles.Italic.ToString())
                                pf.Style = FontStyles.Italic;
                            else
                                pf.Style = FontStyles.Normal;
                        }
                        int size;
                        // The typed lookup depends on the stored object being an int, which is how
                        // Update writes Size.
                        if (IsolatedStorageSettings.ApplicationSettings.TryGetValue(string.Format("{0} Size", pf.Name), out size))
                            pf.Size = size;
                        byte[] fontColor;
                        // The colour is stored as the three-byte array from ColorToBytes.
                        if (IsolatedStorageSettings.ApplicationSettings.TryGetValue(string.Format("{0} Color", pf.Name), out fontColor))
                            pf.Color = PreferenceFont.BytesToColor(fontColor);
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                    // FAIL SILENTLY
                }
                // NOW THE DEFAULTS
                StoryPane_HeadlineFontDefNum            = 0;
                StoryPane_StoryFontDefNum               = 1;
                StoryPane_BylineFontDefNum              = 2;
                // The text-page roles reuse fonts 3 to 5. Byline and publication date share font
                // 5, and publication shares font 3 with the headline.
                StoryTextPage_HeadlineFontDefNum        = 3;
                StoryTextPage_BylineFontDefNum          = 5;
                StoryTextPage_StoryFontDefNum           = 4;
                StoryTextPage_PubDateFontDefNum         = 5;
                StoryTextPage_PublicationFontDefNum     = 3;
                StoryTextPage_SectionAndPageFontDefNum  = 4;

                StoryPane_Position              = StoriesPaneSide.Left;
                StoryPane_DisplayMode           = StoryPaneDisplayMode.ByDesk;
                StoryPane_ShowByline            = true;
                StoryPane_MouseBehavior_ZoomOnHover = false;
                StoryText_WidthPct              = 0.50;
                try
                {
                    int intValue;
                    // Stored indices are not range-checked here; an out-of-range value falls back
                    // to font 0 when it is resolved through GetPreferenceFont.
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryPane_HeadlineFontDefNum", out intValue)) StoryPane_HeadlineFontDefNum = intValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryPane_StoryFontDefNum", out intValue)) StoryPane_StoryFontDefNum = intValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryPane_BylineFontDefNum", out intValue)) StoryPane_BylineFontDefNum = intValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryTextPage_HeadlineFontDefNum", out intValue)) StoryTextPage_HeadlineFontDefNum = intValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryTextPage_BylineFontDefNum", out intValue)) StoryTextPage_BylineFontDefNum = intValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryTextPage_StoryFontDefNum", out intValue)) StoryTextPage_StoryFontDefNum = intValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryTextPage_PubDateFontDefNum", out intValue)) StoryTextPage_PubDateFontDefNum = intValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryTextPage_PublicationFontDefNum", out intValue)) StoryTextPage_PublicationFontDefNum = intValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryTextPage_SectionAndPageFontDefNum", out intValue)) StoryTextPage_SectionAndPageFontDefNum = intValue;

                    StoriesPaneSide leftright;
                    // Update stores the enum value itself, so it is read back with the same enum
                    // type.
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryPane_Position", out leftright))
                        StoryPane_Position = leftright;
                    StoryPaneDisplayMode bysectionbydeskpagethumb;
                    if(IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryPane_DisplayMode", out bysectionbydeskpagethumb))
                        StoryPane_DisplayMode = bysectionbydeskpagethumb;

                    bool bValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryPane_ShowByline", out bValue)) StoryPane_ShowByline = bValue;
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryPane_MouseBehavior_ZoomOnHover", out bValue)) StoryPane_MouseBehavior_ZoomOnHover = bValue;

                    double width_pct;
                    // The value is a fraction, not a percentage: the default 0.50 means half.
                    if (IsolatedStorageSettings.ApplicationSettings.TryGetValue("StoryText_WidthPct", out width_pct)) StoryText_WidthPct = width_pct;
                }
                catch (Exception e)
                {
                    e.ToString();
                    // FAIL SILENTLY
                }
            }
            /// <summary>
            /// Writes every preference into the application settings dictionary. The values reach
            /// disk only when bSave is true; otherwise they stay in the in-memory settings until a
            /// later Save. Exceptions in the font writes are swallowed, but those in the role and
            /// pane writes go to the caller.
            /// </summary>
            public void Update(bool bSave)
            {
                try
                {
                    foreach (PreferenceFont pf in _listPreferenceFonts)
                    {
                        IsolatedStorageSettings.ApplicationSettings[string.Format("{0} Family",pf.Name)] = pf.Family;
                        IsolatedStorageSettings.ApplicationSettings[string.Format("{0} Size", pf.Name)] = pf.Size;
                        // Stored as text so the constructor can compare it against
                        // FontWeights.Bold.ToString().
                        IsolatedStorageSettings.ApplicationSettings[string.Format("{0} Weight", pf.Name)] = pf.Weight.ToString();
                        IsolatedStorageSettings.ApplicationSettings[string.Format("{0} Style", pf.Name)] = pf.Style.ToString();
                        // The alpha channel is dropped here and restored as opaque on load.
                        IsolatedStorageSettings.ApplicationSettings[string.Format("{0} Color", pf.Name)] = PreferenceFont.ColorToBytes(pf.Color);
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                    // FAIL SILENTLY
                }
                IsolatedStorageSettings.ApplicationSettings["StoryPane_HeadlineFontDefNum"] = StoryPane_HeadlineFontDefNum;
                IsolatedStorageSettings.ApplicationSettings["StoryPane_StoryFontDefNum"] = StoryPane_StoryFontDefNum;
                IsolatedStorageSettings.ApplicationSettings["StoryPane_BylineFontDefNum"] = StoryPane_BylineFontDefNum;
                IsolatedStorageSettings.ApplicationSettings["StoryTextPage_HeadlineFontDefNum"] = StoryTextPage_HeadlineFontDefNum;
                IsolatedStorageSettings.ApplicationSettings["StoryTextPage_BylineFontDefNum"] = StoryTextPage_BylineFontDefNum;
                IsolatedStorageSettings.ApplicationSettings["StoryTextPage_StoryFontDefNum"] = StoryTextPage_StoryFontDefNum;
                IsolatedStorageSettings.ApplicationSettings["StoryTextPage_PubDateFontDefNum"] = StoryTextPage_PubDateFontDefNum;
                IsolatedStorageSettings.ApplicationSettings["StoryTextPage_PublicationFontDefNum"] = StoryTextPage_PublicationFontDefNum;
                IsolatedStorageSettings.ApplicationSettings["StoryTextPage_SectionAndPageFontDefNum"] = StoryTextPage_SectionAndPageFontDefNum;

                IsolatedStorageSettings.ApplicationSettings["StoryPane_Position"] = StoryPane_Position;
                IsolatedStorageSettings.ApplicationSettings["StoryPane_DisplayMode"] = StoryPane_DisplayMode;
                IsolatedStorageSettings.ApplicationSettings["StoryPane_ShowByline"] = StoryPane_ShowByline;
                IsolatedStorageSettings.ApplicationSettings["StoryPane_MouseBehavior_ZoomOnHover"] = StoryPane_MouseBehavior_ZoomOnHover;
                IsolatedStorageSettings.ApplicationSettings["StoryText_WidthPct"] = StoryText_WidthPct;

                // Save commits every pending entry, including any written by earlier calls made
                // with bSave false.
                if (bSave) 
                    IsolatedStorageSettings.ApplicationSettings.Save();
            }
        };
	
	
        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Created before any milestone call, so AddMilestoneLogLine never meets a null
            // builder.
            StartupMilestoneLog = new StringBuilder();

			// These are plain substring tests on the whole query string. Any query text containing
			// "Info", in any parameter name or value, turns on the browser report.
			if (HtmlPage.Document.DocumentUri.Query.Contains("TraceStartup"))
				_appOptions |= AppOptions.AppOptionTraceStartup;
			if (HtmlPage.Document.DocumentUri.Query.Contains("LoadTimes"))
				_appOptions |= AppOptions.AppOptionLoadTimes;
			if (HtmlPage.Document.DocumentUri.Query.Contains("Info"))
				_appOptions |= AppOptions.AppOptionBrowserInfo;

			// The blocking message box marks how far startup has progressed while tracing.
			if (0 != (_appOptions & AppOptions.AppOptionTraceStartup))
				MessageBox.Show("App Constructor");

            // Standard Silverlight startup event handlers
            this.Startup += this.Application_Startup;
            // The handler checks for a debugger each time, so one build behaves differently with
            // and without a debugger attached.
            this.UnhandledException += this.Application_UnhandledException;

            // Loads the application's markup and resources; the handlers above are attached before
            // this call.
            InitializeComponent();
        }
		
	public SmoothNoozStory StoryContext { get; set; }
	public SmoothNoozPage PageContext { get; set; }

	public StringBuilder StartupMilestoneLog { get; set; }
	
	/// <summary>
	/// Records a line only when the LoadTimes switch is set; the "O" round-trip format puts a full,
	/// sortable timestamp in front of each message.
	/// </summary>
	public void AddMilestoneLogLine(string s)
	{
		if (0 != (_appOptions & AppOptions.AppOptionLoadTimes))
		{
		   this.StartupMilestoneLog.AppendLine(string.Format("{0:O}: {1}", DateTime.Now, s));
		}
	}

        public SubCodes SubCode { get; set; }
        
        public static AppOptions GetAppOptions()
        {
            return _appOptions;
        }
        // Code to execute when the application is launched
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (0 != (_appOptions & AppOptions.AppOptionTraceStartup))
                MessageBox.Show("Application_Startup");

            /* "detect browser version and type" */
            SubCode = SubCodes.Normal;
            // Compares only the first three characters of the platform with "Mac", ignoring case;
            // for example, "MacIntel" matches.
            if (0 == String.Compare(HtmlPage.BrowserInformation.Platform, 0, "Mac",0,3,StringComparison.CurrentCultureIgnoreCase))
            {
                string UserAgentString = HtmlPage.BrowserInformation.UserAgent;
                // Safari is tested first, so a user agent that names both browsers is classed as
                // MacSafari.
                if (UserAgentString.Contains("Safari"))
                    SubCode = SubCodes.MacSafari;
                else if (UserAgentString.Contains("Firefox"))
                    SubCode = SubCodes.MacFirefox;
            }

            // Runs after SubCode is decided so that the report can include it.
            if (0 != (_appOptions & AppOptions.AppOptionBrowserInfo))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Browser Info");
                sb.AppendLine("============");

                sb.AppendLine();
                sb.AppendLine("Browser Name = " + HtmlPage.BrowserInformation.Name);

                sb.AppendLine();
                sb.AppendLine("Browser Version = " + HtmlPage.BrowserInformation.BrowserVersion.ToString());

                sb.AppendLine();
                sb.AppendLine("UserAgent = " + HtmlPage.BrowserInformation.UserAgent);

                sb.AppendLine();
                sb.AppendLine("Platform = " + HtmlPage.BrowserInformation.Platform);

                sb.AppendLine();
                sb.AppendLine("Cookies Enabled = " + HtmlPage.BrowserInformation.CookiesEnabled.ToString());

                sb.AppendLine();
                sb.AppendLine("SmoothNooz SubCode = " + SubCode.ToString());

                MessageBox.Show(sb.ToString());
            }
			
            // The host page's initialization parameters pass straight to the main page.
            _mainPage = new MainPage(e.InitParams);

            RootVisual = _mainPage;
        }

        // Code to execute upon unhandled exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached the exception stays unhandled so the debugger can break on
            // it; otherwise it is marked handled and shown in an ErrorWindow.
            if (!Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                ChildWindow errorWin = new ErrorWindow(e.ExceptionObject);
                errorWin.Show();
            }
        }
    }
}
