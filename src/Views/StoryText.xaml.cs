/*
 * Displays one story as a page. On load it styles the text controls from the app's font
 * preferences, and on navigation it fills them from the app's current story and page context. A
 * slider sets the story and headline width as a fraction of the main text grid, and grid resizes
 * adjust the slider and the widths together. The fraction lives in the shared preferences, which
 * are passed to Update when the user leaves the page.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

using Telririx.SmoothNooz;

namespace Telririx.SmoothNooz.Views
{
    public partial class StoryText : Page
    {
        /// <summary>
        /// Set by MainTextGrid_Loaded. Until then, size-change events are ignored so that early
        /// startup sizes can't overwrite the saved width fraction.
        /// </summary>
        bool _bMainTextGridLoaded = false;

        public StoryText()
        {
            InitializeComponent();
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // Each block fetches one font definition by its preference number and copies its
            // family, size, weight, style and colour onto one control; pf is reused for all six.
            App.Preferences.PreferenceFont pf = ((App)App.Current)._preferences.GetPreferenceFont(((App)App.Current)._preferences.StoryTextPage_HeadlineFontDefNum);
            HeadlineTextBox.FontFamily = new FontFamily(pf.Family);
            HeadlineTextBox.FontSize = pf.Size;
            HeadlineTextBox.FontWeight = pf.Weight;
            HeadlineTextBox.FontStyle = pf.Style;
            HeadlineTextBox.Foreground = pf.ColorAsBrush;

            pf = ((App)App.Current)._preferences.GetPreferenceFont(((App)App.Current)._preferences.StoryTextPage_BylineFontDefNum);
            BylineTextBox.FontFamily = new FontFamily(pf.Family);
            BylineTextBox.FontSize = pf.Size;
            BylineTextBox.FontWeight = pf.Weight;
            BylineTextBox.FontStyle = pf.Style;
            BylineTextBox.Foreground = pf.ColorAsBrush;

            pf = ((App)App.Current)._preferences.GetPreferenceFont(((App)App.Current)._preferences.StoryTextPage_StoryFontDefNum);
            StoryTextBox.FontFamily = new FontFamily(pf.Family);
            StoryTextBox.FontSize = pf.Size;
            StoryTextBox.FontWeight = pf.Weight;
            StoryTextBox.FontStyle = pf.Style;
            StoryTextBox.Foreground = pf.ColorAsBrush;

            pf = ((App)App.Current)._preferences.GetPreferenceFont(((App)App.Current)._preferences.StoryTextPage_PubDateFontDefNum);
            PubDateTextBlock.FontFamily = new FontFamily(pf.Family);
            PubDateTextBlock.FontSize = pf.Size;
            PubDateTextBlock.FontWeight = pf.Weight;
            PubDateTextBlock.FontStyle = pf.Style;
            PubDateTextBlock.Foreground = pf.ColorAsBrush;

            pf = ((App)App.Current)._preferences.GetPreferenceFont(((App)App.Current)._preferences.StoryTextPage_PublicationFontDefNum);
            PublicationTextBlock.FontFamily = new FontFamily(pf.Family);
            PublicationTextBlock.FontSize = pf.Size;
            PublicationTextBlock.FontWeight = pf.Weight;
            PublicationTextBlock.FontStyle = pf.Style;
            PublicationTextBlock.Foreground = pf.ColorAsBrush;

            pf = ((App)App.Current)._preferences.GetPreferenceFont(((App)App.Current)._preferences.StoryTextPage_SectionAndPageFontDefNum);
            SectionAndPageBlock.FontFamily = new FontFamily(pf.Family);
            SectionAndPageBlock.FontSize = pf.Size;
            SectionAndPageBlock.FontWeight = pf.Weight;
            SectionAndPageBlock.FontStyle = pf.Style;
            SectionAndPageBlock.Foreground = pf.ColorAsBrush;
        }

        private void MainTextGrid_Loaded(object sender, RoutedEventArgs e)
        {
            _bMainTextGridLoaded = true;
            // Restores the saved fraction. When the value differs, this raises
            // WidthSlider_ValueChanged, which applies the width and writes the fraction, possibly
            // clamped, back to preferences.
            WidthSlider.Value = ((App)App.Current)._preferences.StoryText_WidthPct;
        }

        private void PublicationInfoBorder_Loaded(object sender, RoutedEventArgs e)
        {
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            ((App)App.Current)._preferences.Update(true);
            base.OnNavigatedFrom(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Without a story context only a placeholder is shown. With a context but null text
            // nothing is filled.
            if (((App)App.Current).StoryContext != null)
            {
                string sText = ((App)App.Current).StoryContext.StoryText;
                if (sText != null)
                {
                    char[] cSeparatorChars = new char[2];
                    cSeparatorChars[0] = '\x0D';
                    cSeparatorChars[1] = '\x0A';
                    // CR and LF both split, and empty entries are dropped, so any run of line
                    // breaks becomes one boundary: "A\r\n\r\nB" gives "A" and "B".
                    string[] sTheStoryParagraphs = sText.Split(cSeparatorChars, StringSplitOptions.RemoveEmptyEntries);
                    StringBuilder sbBuilder = new StringBuilder();
                    foreach (string sParagraph in sTheStoryParagraphs)
                    {
                        // Two newlines after each paragraph leave one blank line between
                        // paragraphs.
                        sbBuilder.AppendFormat("{0}{1}{1}", sParagraph, System.Environment.NewLine);
                    }
                    sbBuilder.AppendFormat("{0}", System.Environment.NewLine);
                    // TrimEnd strips the trailing newlines added after the last paragraph.
                    StoryTextBox.Text = sbBuilder.ToString().TrimEnd();

                    if (((App)App.Current).PageContext != null)
                    {
                        PublicationTextBlock.Text = ((App)App.Current).PageContext.ProductName;

                        DateTime dtPubDate = ((App)App.Current).PageContext.PubDate;
                        PubDateTextBlock.Text = dtPubDate.ToString("D");

                        string sSectionAndPage = String.Format("Page {0}", ((App)App.Current).PageContext.PageName);
                        SectionAndPageBlock.Text = sSectionAndPage;
                    }

                    string sHeadline = ((App)App.Current).StoryContext.Headline;
                    string sByline = ((App)App.Current).StoryContext.Byline;
                    // The byline is shown only together with a non-empty headline.
                    if (!String.IsNullOrEmpty(sHeadline))
                    {
                        HeadlineTextBox.Text = sHeadline;
                        BylineTextBox.Text = sByline;
                    }
                }
            }
            else
            {
                StoryTextBox.Text = "No story text is available";
            }
        }

        private void WidthSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This method gets called even before the grid is initialized.
            if (MainTextGrid == null) return;

            // NewValue is a fraction of the grid width. With a 600-wide grid, 0.5 gives 300. A
            // value of 0.1 gives 60, which is raised to 100 and stored as 100/600, about 0.167.
            double dNewWidthPct = e.NewValue;
            double dTextGridWidth = MainTextGrid.ActualWidth;
            double dForcedTextWidth = (dTextGridWidth * dNewWidthPct);

            // Set story width to at least 100 decips
            if (dForcedTextWidth < 100) { dForcedTextWidth = 100; dNewWidthPct = (dForcedTextWidth / dTextGridWidth); }

            HeadlineTextBox.Width = dForcedTextWidth;
            StoryTextBox.Width = dForcedTextWidth;

            ((App)App.Current)._preferences.StoryText_WidthPct = dNewWidthPct;
        }

        private void MainTextGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // One of the events fired at start-up has a width of zero.

            if ((e.NewSize.Width <= 0) || (MainTextGrid == null) || !_bMainTextGridLoaded) return;

            // Growing the grid reapplies the stored fraction. Shrinking keeps the story's current
            // width if it still fits and recomputes the fraction from it; otherwise the story
            // takes the full grid width and the fraction becomes 1.0.
            double dForceWidth = 0;
            double dActualWidth = MainTextGrid.ActualWidth;

            // For example, if the grid shrinks to 500, a 300-wide story sets the slider to 0.6. A
            // 550-wide story becomes 500 wide, and the slider goes to 1.0.
            if (e.NewSize.Width > e.PreviousSize.Width)
            {
                dForceWidth = Math.Max(WidthSlider.Value * dActualWidth, 100);  // Make width at least 100 decips
            }
            else
            {
                // This does an "auto adjust" to make the column fit
                if (StoryTextBox.ActualWidth > dActualWidth)
                {
                    dForceWidth = dActualWidth;
                    WidthSlider.Value = 1.0;
                }
                else
                {
                    // Setting the slider here also raises WidthSlider_ValueChanged when the value
                    // changes, which sizes the boxes before they are sized again below.
                    WidthSlider.Value = (StoryTextBox.ActualWidth / dActualWidth);
                    dForceWidth = StoryTextBox.ActualWidth;
                }
            }

            // The slider value, not dForceWidth, is what gets stored as the preference fraction
            // afterwards.
            HeadlineTextBox.Width = dForceWidth;
            StoryTextBox.Width = dForceWidth;

            ((App)App.Current)._preferences.StoryText_WidthPct = WidthSlider.Value;
        }
    }
}
