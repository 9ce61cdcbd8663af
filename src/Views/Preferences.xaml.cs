/*
 * Code-behind for a preferences page that reads and writes the single preferences object held on
 * the running App, reached each time through ((App)Application.Current)._preferences. When the
 * layout loads, every font-choice combo box gets the same shared font list as its items, so a list
 * index doubles as a stored font definition number. Navigating to the page sets the radio buttons
 * and check box from saved values. Click handlers and the font attribute handlers write one value
 * and call Update(false) at once, while the font-choice handlers only store an index. Navigating
 * away calls Update(true) and raises the Changed flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Telririx.MouseWheel.Silverlight;

using System.Windows.Controls.Navigation;

namespace Telririx.SmoothNooz.Views
{
    public partial class Preferences : Page
    {
        public const Int32 MinFontSize = 7;
        public const Int32 MaxFontSize = 24;

        public Preferences()
        {
            // Builds the controls declared in the page's XAML and assigns the named control fields
            // used by every handler below, so it must run before any of them.
            InitializeComponent();
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // Each combo box below is given the very same list instance, so position N means the
            // same font definition in every box; the stored DefNum values are indexes into that
            // list.
            FontSetListBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SPane_HeadlineFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            // Setting SelectedIndex raises SelectionChanged when the index actually changes, so
            // the matching handler may run and write the same number straight back.
            SPane_HeadlineFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryPane_HeadlineFontDefNum;
            SPane_StoryFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SPane_StoryFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryPane_StoryFontDefNum;
            SPane_BylineFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SPane_BylineFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryPane_BylineFontDefNum;

            SText_HeadlineFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SText_HeadlineFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryTextPage_HeadlineFontDefNum;
            SText_BylineFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SText_BylineFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryTextPage_BylineFontDefNum;
            SText_StoryFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SText_StoryFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryTextPage_StoryFontDefNum;
            SText_PubDateFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SText_PubDateFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryTextPage_PubDateFontDefNum;
            SText_PublicationFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SText_PublicationFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryTextPage_PublicationFontDefNum;
            SText_SectionAndPageFontCBox.ItemsSource = ((App)Application.Current)._preferences._listPreferenceFonts;
            SText_SectionAndPageFontCBox.SelectedIndex = ((App)Application.Current)._preferences.StoryTextPage_SectionAndPageFontDefNum;
        }

        /// <summary>
        /// The base call runs first, then the whole preferences object is updated with true, the
        /// only such call on this page. Font-choice index changes made on this page do not call
        /// Update themselves, so this is the last Update this page makes for them.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            ((App)Application.Current)._preferences.Update(true);
            ((App)Application.Current)._preferences.Changed = true;
        }

        /// <summary>
        /// Restores control states from the saved preferences each time the page is shown, so the
        /// controls show the stored values rather than whatever the XAML declares.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Each side button gets its own comparison, so a position other than Left or Right
            // leaves both buttons unchecked.
            StoryPaneLeftRBtn.IsChecked =
                (((App)Application.Current)._preferences.StoryPane_Position == App.Preferences.StoriesPaneSide.Left);

            StoryPaneRightRBtn.IsChecked =
                (((App)Application.Current)._preferences.StoryPane_Position == App.Preferences.StoriesPaneSide.Right);

            ShowBylineInStoryPane.IsChecked = ((App)Application.Current)._preferences.StoryPane_ShowByline;

            // Both mouse buttons come from one boolean, so exactly one of them is checked: true
            // checks hover, false checks click.
            ZoomOnMouseHoverRBtn.IsChecked = ((App)Application.Current)._preferences.StoryPane_MouseBehavior_ZoomOnHover;

            ZoomOnMouseClickRBtn.IsChecked = !((App)Application.Current)._preferences.StoryPane_MouseBehavior_ZoomOnHover;
        }

        /// <summary>
        /// Stores the new side and applies it at once with Update(false), unlike the font-choice
        /// handlers, which only store an index.
        /// </summary>
        private void StoryPaneLeft_RadioButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current)._preferences.StoryPane_Position = App.Preferences.StoriesPaneSide.Left;
            ((App)Application.Current)._preferences.Update(false);
        }

        private void StoryPaneRight_RadioButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current)._preferences.StoryPane_Position = App.Preferences.StoriesPaneSide.Right;
            ((App)Application.Current)._preferences.Update(false);
        }

        /// <summary>
        /// IsChecked is a nullable bool; comparing with true turns both false and the undecided
        /// null state into false.
        /// </summary>
        private void ShowBylineInStoryPane_CheckBox_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current)._preferences.StoryPane_ShowByline = (ShowBylineInStoryPane.IsChecked == true);
            ((App)Application.Current)._preferences.Update(false);
        }

        private void ZoomOnHover_RadioBtn_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current)._preferences.StoryPane_MouseBehavior_ZoomOnHover = true;
            ((App)Application.Current)._preferences.Update(false);
        }

        private void ZoomOnClick_RadioBtn_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current)._preferences.StoryPane_MouseBehavior_ZoomOnHover = false;
            ((App)Application.Current)._preferences.Update(false);
        }

        /// <summary>
        /// The combo box Tag holds the Name of the font definition being edited, and the chosen
        /// item's Content text becomes its family. The list is searched in order and only the first
        /// definition with that Name is changed; with no match nothing is stored and Update is not
        /// called.
        /// </summary>
        private void FontFamilyCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cbox = sender as ComboBox;
                if (cbox != null)
                {
                    String fontName = cbox.Tag as String;
                    if (fontName != null)
                    {
                        ComboBoxItem cbItem = cbox.SelectedItem as ComboBoxItem;
                        if (cbItem != null)
                        {
                            // A null Content throws here; the catch below absorbs it and nothing
                            // is stored.
                            String fontFamily = cbItem.Content.ToString();
                            if (fontFamily != null)
                            {
                                foreach (App.Preferences.PreferenceFont prefFont in ((App)Application.Current)._preferences._listPreferenceFonts)
                                {
                                    if (prefFont.Name == fontName)
                                    {
                                        prefFont.Family = fontFamily;
                                        ((App)Application.Current)._preferences.Update(false);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the handler is caught and dropped here; the string from
                // ToString is not used.
                ex.ToString();
            }
        }

        /// <summary>
        /// Follows the same Tag-to-Name lookup as the family handler, but the item text must parse
        /// as a whole number. For example "12" stores 12, while "Large" fails TryParse and leaves
        /// the size as it was.
        /// </summary>
        private void FontSizeCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cbox = sender as ComboBox;
                if (cbox != null)
                {
                    String fontName = cbox.Tag as String;
                    if (fontName != null)
                    {
                        ComboBoxItem cbItem = cbox.SelectedItem as ComboBoxItem;
                        if (cbItem != null)
                        {
                            int fontSize;
                            if (Int32.TryParse(cbItem.Content.ToString(), out fontSize))
                            {
                                foreach (App.Preferences.PreferenceFont prefFont in ((App)Application.Current)._preferences._listPreferenceFonts)
                                {
                                    if (prefFont.Name == fontName)
                                    {
                                        prefFont.Size = fontSize;
                                        ((App)Application.Current)._preferences.Update(false);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Same lookup pattern; the item text goes through ConvertFontWeightFromString, so any text
        /// other than bold, in any letter case, stores Normal.
        /// </summary>
        private void FontWeightCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cbox = sender as ComboBox;
                if (cbox != null)
                {
                    String fontName = cbox.Tag as String;
                    if (fontName != null)
                    {
                        ComboBoxItem cbItem = cbox.SelectedItem as ComboBoxItem;
                        if (cbItem != null)
                        {
                            FontWeight fWeight = ConvertFontWeightFromString(cbItem.Content.ToString());

                            foreach (App.Preferences.PreferenceFont prefFont in ((App)Application.Current)._preferences._listPreferenceFonts)
                            {
                                if (prefFont.Name == fontName)
                                {
                                    prefFont.Weight = fWeight;
                                    ((App)Application.Current)._preferences.Update(false);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Same lookup pattern; the item text goes through ConvertFontStyleFromString, so only
        /// italic, in any letter case, stores Italic and everything else stores Normal.
        /// </summary>
        private void FontStyleCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cbox = sender as ComboBox;
                if (cbox != null)
                {
                    String fontName = cbox.Tag as String;
                    if (fontName != null)
                    {
                        ComboBoxItem cbItem = cbox.SelectedItem as ComboBoxItem;
                        if (cbItem != null)
                        {
                            FontStyle fStyle = ConvertFontStyleFromString(cbItem.Content.ToString());

                            foreach (App.Preferences.PreferenceFont prefFont in ((App)Application.Current)._preferences._listPreferenceFonts)
                            {
                                if (prefFont.Name == fontName)
                                {
                                    prefFont.Style = fStyle;
                                    ((App)Application.Current)._preferences.Update(false);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Colour items hold a Grid instead of text. The colour is taken from the Foreground of the
        /// first TextBlock child whose brush is a SolidColorBrush. Children that are not
        /// TextBlocks, or that use another brush type, are skipped.
        /// </summary>
        private void FontColorCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cbox = sender as ComboBox;
                if (cbox != null)
                {
                    String fontName = cbox.Tag as String;
                    if (fontName != null)
                    {
                        ComboBoxItem cbItem = cbox.SelectedItem as ComboBoxItem;
                        if (cbItem != null)
                        {
                            Grid grid = cbItem.Content as Grid;
                            if (grid != null)
                            {
                                foreach (FrameworkElement child in grid.Children)
                                {
                                    TextBlock tBlk = child as TextBlock;
                                    if (tBlk != null)
                                    {
                                        SolidColorBrush scBrush = tBlk.Foreground as SolidColorBrush;
                                        if (scBrush != null)
                                        {
                                            Color color = scBrush.Color;

                                            foreach (App.Preferences.PreferenceFont prefFont in ((App)Application.Current)._preferences._listPreferenceFonts)
                                            {
                                                if (prefFont.Name == fontName)
                                                {
                                                    prefFont.Color = color;
                                                    ((App)Application.Current)._preferences.Update(false);
                                                    break;
                                                }
                                            }
                                            // Leaves the child loop after the first usable
                                            // TextBlock, whether or not a font definition with the
                                            // Tag's Name was found, so later TextBlocks in the
                                            // same Grid are never read.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Stores the picked index as the story pane headline definition only if it lies in
        /// 0..Count-1 of the shared list. A cleared selection (-1) is ignored and the old number
        /// kept. With three fonts, index 2 is stored and 3 would not be. No Update call is made
        /// here.
        /// </summary>
        private void SPane_HeadlineFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SPane_HeadlineFontCBox.SelectedIndex >= 0) &&
                (SPane_HeadlineFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryPane_HeadlineFontDefNum = SPane_HeadlineFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Same range guard as the headline box; sets the story pane body text definition number.
        /// </summary>
        private void SPane_StoryFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SPane_StoryFontCBox.SelectedIndex >= 0) &&
                (SPane_StoryFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryPane_StoryFontDefNum = SPane_StoryFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Same range guard; sets the story pane byline definition number.
        /// </summary>
        private void SPane_BylineFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SPane_BylineFontCBox.SelectedIndex >= 0) &&
                (SPane_BylineFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryPane_BylineFontDefNum = SPane_BylineFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Same range guard; sets the headline definition number for the story text page instead of
        /// the story pane.
        /// </summary>
        private void SText_HeadlineFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SText_HeadlineFontCBox.SelectedIndex >= 0) &&
                (SText_HeadlineFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryTextPage_HeadlineFontDefNum = SText_HeadlineFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Same range guard; sets the story text page byline definition number.
        /// </summary>
        private void SText_BylineFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SText_BylineFontCBox.SelectedIndex >= 0) &&
                (SText_BylineFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryTextPage_BylineFontDefNum = SText_BylineFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Same range guard; sets the story text page body text definition number.
        /// </summary>
        private void SText_StoryFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SText_StoryFontCBox.SelectedIndex >= 0) &&
                (SText_StoryFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryTextPage_StoryFontDefNum = SText_StoryFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Same range guard; sets the story text page publication date definition number.
        /// </summary>
        private void SText_PubDateFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SText_PubDateFontCBox.SelectedIndex >= 0) &&
                (SText_PubDateFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryTextPage_PubDateFontDefNum = SText_PubDateFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Same range guard; sets the story text page publication name definition number.
        /// </summary>
        private void SText_PublicationFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SText_PublicationFontCBox.SelectedIndex >= 0) &&
                (SText_PublicationFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryTextPage_PublicationFontDefNum = SText_PublicationFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Same range guard; sets the story text page section and page definition number.
        /// </summary>
        private void SText_SectionAndPageFontCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((SText_SectionAndPageFontCBox.SelectedIndex >= 0) &&
                (SText_SectionAndPageFontCBox.SelectedIndex < ((App)Application.Current)._preferences._listPreferenceFonts.Count))
            {
                ((App)Application.Current)._preferences.StoryTextPage_SectionAndPageFontDefNum = SText_SectionAndPageFontCBox.SelectedIndex;
            }
        }

        /// <summary>
        /// Family names held as a public static array. The family handler stores whatever text the
        /// selected item shows and does not check it against these entries.
        /// </summary>
        public static String[] fontFamilies = { "Arial",
                                                 "Arial Black",
                                                 "Calibri",
                                                 "Comic Sans MS",
                                                 "Courier New",
                                                 "Georgia", 
                                                 "Lucida Grande",
                                                 "Lucida Grande Unicode",
                                                 "Times New Roman",
                                                 "Trebuchet MS", 
                                                 "Verdana" };

        /// <summary>
        /// Two weight choices; ConvertFontWeightFromString can produce only these two values.
        /// </summary>
        public static FontWeight[] fontweights = {  FontWeights.Normal, FontWeights.Bold };

        /// <summary>
        /// Two style choices, matching the only two results ConvertFontStyleFromString can return.
        /// </summary>
        public static FontStyle[] fontstyles = { FontStyles.Normal, FontStyles.Italic };

        /// <summary>
        /// Each entry packs a whole colour into one 32-bit value, named in the note beside it. The
        /// colour handler reads its colour from the selected item's TextBlock brush, not from this
        /// array.
        /// </summary>
        public static UInt32[] fontcolors = {0xFF000000,    // Black
                                             0xFF8B0000,    // Dark Red
                                             0xFF808080,    // Gray
                                             0xFF006400,    // Dark Green
                                             0xFF00008B,    // Dark Blue
                                             0xFF4682B4 };  // Steel Blue

        /// <summary>
        /// Compares the lowercased text with "bold", so "Bold" and "BOLD" give Bold while
        /// "Semibold" or an empty string give Normal. A null argument throws on ToLower; inside the
        /// weight handler that exception lands in its catch.
        /// </summary>
        public static FontWeight ConvertFontWeightFromString(String strWeight)
        {
            FontWeight fWeight = FontWeights.Normal;
            if (strWeight.ToLower() == "bold")
                fWeight = FontWeights.Bold;
            return fWeight;
        }

        /// <summary>
        /// Starts from Normal and switches only on an exact lowercase match. "Italic" gives Italic;
        /// "normal", "Oblique" or an empty string give Normal. Like the weight converter, it throws
        /// on null.
        /// </summary>
        public static FontStyle ConvertFontStyleFromString(String strStyle)
        {
            FontStyle fStyle = FontStyles.Normal;
            if (strStyle.ToLower() == "normal")
                fStyle = FontStyles.Normal;
            else if (strStyle.ToLower() == "italic")
                fStyle = FontStyles.Italic;

            return fStyle;
        }
    }
}
