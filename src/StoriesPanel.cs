/*
 * Builds and drives the side panel of the NewsScape page, which lists the stories of the loaded
 * pages and, in another mode, the page thumbnails. Each story is added three times: to an
 * all-stories list, to a list for its page's section and to a list for its page's desk, with the
 * last two kept in dictionaries. SetStoryPaneDisplayMode places one group of those lists into tabs
 * of StoryPaneTabControl, and selecting a tab or a view option calls RedrawStories, which shows or
 * hides each item's headline, byline, summary and page-name TextBlocks by their string Tags. Hover
 * and click handlers share _pinnedLbi and _lastFocusedLbi: while nothing is pinned, hovering
 * focuses a story and may zoom to it, and clicking a row pins it until it is clicked again or the
 * tab or mode changes. ClearStoriesPane (or InitializeStoriesPane) must run before pages or
 * stories are added, because it creates the lists and dictionaries they fill.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

using Telririx.MouseWheel.Silverlight;

namespace Telririx.SmoothNooz
{
  public partial class NewsScape : Page
  {
    //
    // Members of the Stories (side) panel
    //
    protected ListboxEx _AllStoriesListbox;
    /// <summary>
    /// Holds one item per page that has a thumbnail; it becomes tab content only in the PageThumbs
    /// display mode.
    /// </summary>
    protected ListboxEx _PageThumbsListbox;
    /// <summary>
    /// Keyed by section header; a tab is built for each list in dictionary order, which is not
    /// guaranteed to match order of first appearance.
    /// </summary>
    protected Dictionary<string, ListboxEx> _dictStoriesBySection;
    /// <summary>
    /// Same shape as the section dictionary but keyed by the page's desk; pages with a null or
    /// empty desk get no entry.
    /// </summary>
    protected Dictionary<string, ListboxEx> _dictStoriesByDesk;
    /// <summary>
    /// The view option last applied by a display method; RedrawStories dispatches on it and the
    /// hover handlers test it for SummaryUnderMouse. Until a display method runs it holds the
    /// enum's first value, HeadlinesOnly.
    /// </summary>
    protected StoriesPanelViewOption _StoriesPanelViewOption;

    /// <summary>
    /// The pinned item holds the focus, and hover changes are ignored until it is released.
    /// </summary>
    protected ListBoxItem _pinnedLbi = null;
    /// <summary>
    /// The item whose headline currently carries the focus glow. Hover sets it while nothing is
    /// pinned; mouse leave, a tab switch and a display-mode change clear it.
    /// </summary>
    protected ListBoxItem _lastFocusedLbi = null;

    /// <summary>
    /// Each value is paired with one item of HeadlineStoryViewOptionCBox and with one case in
    /// RedrawStories, and the current value is saved in isolated storage under the key
    /// "_StoriesPanelViewOption".
    /// </summary>
    protected enum StoriesPanelViewOption
    {
      HeadlinesOnly,
      HeadlinesAndSummaries,
      SummaryUnderMouse,
      SummaryInTooltip
    };

    /// <summary>
    /// Creates the story listboxes and restores the saved headline/summary view option.
    /// </summary>
    public void InitializeStoriesPane()
    {
      // The startup trace option is a bit in the app options; when it is set, a message box marks
      // entry into this method.
      if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
      {
        MessageBox.Show("NewsScape InitializeStoriesPane");
      }

      // Both dictionaries start empty and gain a listbox the first time AddStoryToStoriesPane sees
      // a new section or desk name.
      _dictStoriesBySection = new Dictionary<string, ListboxEx>();
      _dictStoriesByDesk = new Dictionary<string, ListboxEx>();

      // Each story list gets both the platform MouseWheel event and the ListboxEx wheel event, and
      // both end in ProcessStoryListMouseWheelEvent, which scrolls whichever list is in the
      // selected tab.
      _AllStoriesListbox = new ListboxEx();
      _AllStoriesListbox.MouseWheel += new MouseWheelEventHandler(StoriesListbox_MouseWheel);
      _AllStoriesListbox.OnMouseWheelEvent += new ListboxEx.MouseWheelEventHandler(OnStoryListMouseWheelEvent);

      _PageThumbsListbox = new ListboxEx();
      _PageThumbsListbox.MouseWheel += new MouseWheelEventHandler(StoriesListbox_MouseWheel);
      _PageThumbsListbox.OnMouseWheelEvent += new ListboxEx.MouseWheelEventHandler(OnStoryListMouseWheelEvent);

      // The view-option combo is enabled before its selection is set below, so selecting the saved
      // item can raise its SelectionChanged handler.
      HeadlineStoryViewOptionCBox.IsEnabled = true;

      StoriesPanelViewOption viewOption;
      // The saved view option is applied by selecting its combo item, whose SelectionChanged then
      // redraws the stories; SummaryUnderMouse is the default when nothing was saved.
      if (!IsolatedStorageSettings.ApplicationSettings.TryGetValue<StoriesPanelViewOption>("_StoriesPanelViewOption", out viewOption))
        viewOption = StoriesPanelViewOption.SummaryUnderMouse;

      // A saved value matching none of the four cases leaves the combo's selection as it was.
      switch (viewOption)
      {
        case StoriesPanelViewOption.HeadlinesOnly:
          HeadlineStoryViewOptionCBox.SelectedItem = HeadlinesOnlyCbi;
          break;
        case StoriesPanelViewOption.HeadlinesAndSummaries:
          HeadlineStoryViewOptionCBox.SelectedItem = HeadlinesAndSummaryCbi;
          break;
        case StoriesPanelViewOption.SummaryUnderMouse:
          HeadlineStoryViewOptionCBox.SelectedItem = SummaryUnderMouseCbi;
          break;
        case StoriesPanelViewOption.SummaryInTooltip:
          HeadlineStoryViewOptionCBox.SelectedItem = SummaryInTooltipCbi;
          break;
      }

      // The display-mode combo is enabled only after the lists exist, so its handler never finds
      // them null.
      StoryPaneDisplayModeCBox.IsEnabled = true;
    }

    /// <summary>
    /// Empties all the story lists in preparation for a new batch.
    /// </summary>
    public void ClearStoriesPane()
    {
      // When the lists already exist they are emptied in place, which keeps the wheel handlers
      // attached.
      if (_AllStoriesListbox != null)
      {
        // Resetting SelectedIndex to -1 leaves no stale selection for the ScrollIntoView calls in
        // the display methods.
        _AllStoriesListbox.Items.Clear();
        _AllStoriesListbox.SelectedIndex = -1;
        _PageThumbsListbox.Items.Clear();
        _PageThumbsListbox.SelectedIndex = -1;
        // Clearing the dictionaries drops the section and desk listboxes; later stories create new
        // ones, and any tab still holding an old listbox keeps it until SetStoryPaneDisplayMode
        // rebuilds the tabs.
        _dictStoriesBySection.Clear();
        _dictStoriesByDesk.Clear();
      }
      else
      {
        // The first call creates the lists, so ClearStoriesPane is a way in for both the first
        // load and later reloads.
        InitializeStoriesPane();
      }

      // A pinned item cannot outlive the list it belonged to, so the pin is released on every
      // clear.
      _pinnedLbi = null;
    }

    /// <summary>
    /// Adds the thumbnail of a page (and its PDF button, if any) to the page thumbnails list.
    /// </summary>
    internal void AddPageToStoriesPane(SmoothNoozPage page)
    {
      // Any exception while building the entry is discarded, so a page that fails simply has no
      // thumbnail in the list.
      try
      {
        // Pages without a thumbnail image are left out of the thumbnail list entirely.
        if (page.ThumbnailImg == null)
          return;

        // PageThumb_MouseLeftButtonDown reads the page back from this Tag to know which page to
        // zoom to.
        page.ThumbnailImg.Tag = page;
        page.ThumbnailImg.MaxHeight = cxPageThumbHeight;
        // The width comes from the largest page's aspect ratio, so every thumbnail is sized from
        // the same box; with a largest page 0.1 wide and 0.15 high, MaxWidth is two thirds of
        // cxPageThumbHeight.
        page.ThumbnailImg.MaxWidth = cxPageThumbHeight * (_largestPageWidth / _largestPageHeight);
        page.ThumbnailImg.Margin = new Thickness(2, 4, 2, 4);
        page.ThumbnailImg.Stretch = Stretch.Uniform;
        page.ThumbnailImg.MouseLeftButtonDown += new MouseButtonEventHandler(PageThumb_MouseLeftButtonDown);

        // The label uses the story-text font from the preferences, the same one used for the
        // summaries and page names in story items.
        App.Preferences.PreferenceFont font = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_StoryFontDefNum);

        TextBlock pageLabel = new TextBlock();
        pageLabel.TextWrapping = TextWrapping.Wrap;
        pageLabel.TextAlignment = TextAlignment.Center;
        // The label reads as the page name, a dash and the desk, for example "A1 - Metro".
        pageLabel.Text = String.Format("{0} - {1}", page.PageName, page.Desk);
        pageLabel.FontFamily = font.FamilyAsFamily;
        pageLabel.FontSize = font.Size;
        pageLabel.FontWeight = FontWeights.SemiBold;
        pageLabel.Foreground = new SolidColorBrush(font.Color);
        pageLabel.Padding = new Thickness(4, 0, 4, 2);
        pageLabel.VerticalAlignment = System.Windows.VerticalAlignment.Center;

        // The PDF column is added only when a PDF path was given, which moves the thumbnail to
        // column 1.
        bool bHasPdf = page.PdfUri != null;

        // Layout is a label row on top and a thumbnail row below, with an optional 33-pixel column
        // on the left for the PDF icon.
        Grid grid = new Grid();
        if (bHasPdf)
        {
          ColumnDefinition cdefPdf = new ColumnDefinition();
          cdefPdf.Width = new GridLength(33, GridUnitType.Pixel);
          grid.ColumnDefinitions.Add(cdefPdf);
        }
        ColumnDefinition cdefThumb = new ColumnDefinition();
        cdefThumb.Width = new GridLength(1, GridUnitType.Star);
        grid.ColumnDefinitions.Add(cdefThumb);

        RowDefinition rdefLabel = new RowDefinition();
        // The Auto row takes the label's wrapped height and the star row gives the thumbnail the
        // rest.
        rdefLabel.Height = new GridLength(0, GridUnitType.Auto);
        grid.RowDefinitions.Add(rdefLabel);
        RowDefinition rdefThumb = new RowDefinition();
        rdefThumb.Height = new GridLength(1, GridUnitType.Star);
        grid.RowDefinitions.Add(rdefThumb);

        Grid.SetColumn(pageLabel, 0);
        // With a PDF column present, the label spans both columns so it stays centered over the
        // whole entry.
        Grid.SetColumnSpan(pageLabel, bHasPdf ? 2 : 1);
        Grid.SetRow(pageLabel, 0);
        grid.Children.Add(pageLabel);

        Grid.SetColumn(page.ThumbnailImg, bHasPdf ? 1 : 0);
        Grid.SetRow(page.ThumbnailImg, 1);
        grid.Children.Add(page.ThumbnailImg);

        if (bHasPdf)
        {
          // The PDF icon sits at the top left of the thumbnail row in column 0; its Tag is the
          // page, which the three PdfBtn handlers read.
          Image pdfImage = new Image();
          pdfImage.Source = new BitmapImage(new Uri("/misc/pdf_file.png", UriKind.Relative));
          pdfImage.Width = cxPdfIcon;
          pdfImage.Stretch = Stretch.Uniform;
          pdfImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
          pdfImage.VerticalAlignment = System.Windows.VerticalAlignment.Top;
          pdfImage.Margin = new Thickness(0, 3, 3, 0);
          pdfImage.Tag = page;
          pdfImage.MouseEnter += new MouseEventHandler(PdfBtn_MouseEnter);
          pdfImage.MouseLeave += new MouseEventHandler(PdfBtn_MouseLeave);
          pdfImage.MouseLeftButtonDown += new MouseButtonEventHandler(PdfBtn_MouseLeftButtonDown);
          Grid.SetColumn(pdfImage, 0);
          Grid.SetRow(pdfImage, 1);
          grid.Children.Add(pdfImage);
        }

        // Hover handlers are on the whole item, while the click handler is on the thumbnail image,
        // so clicking the label or PDF icon does not zoom to the page.
        ListBoxItem lbi = new ListBoxItem();
        lbi.MouseEnter += new MouseEventHandler(PageThumb_MouseEnter);
        lbi.MouseLeave += new MouseEventHandler(PageThumb_MouseLeave);
        lbi.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        lbi.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        lbi.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
        lbi.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
        // Both values come from the page's resources; if either is missing or of another type, the
        // cast throws and the catch below drops this page's entry.
        lbi.Style = (Style)Resources["ListBoxItemStyle"];
        lbi.Background = (Brush)Resources["PageThumbsListBrush"];
        lbi.Content = grid;
        // The item's Tag is the Image and the Image's Tag is the page; the hover and click
        // handlers rely on this.
        lbi.Tag = page.ThumbnailImg;

        // Items are appended in call order, so the thumbnail list follows the order in which pages
        // are added.
        _PageThumbsListbox.Items.Add(lbi);
      }
      catch (Exception exc)
      {
        // The exception is turned into a string and discarded, which keeps one bad page from
        // stopping the others.
        exc.ToString();         // Ignorable
      }
    }

    /// <summary>
    /// Opens the page's PDF in a new browser window through the hosting page's window object; the
    /// handler is attached only when PdfUri is set, and the check repeats that condition.
    /// </summary>
    private void PdfBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      Image pdfImage = sender as Image;
      if (pdfImage != null)
      {
        SmoothNoozPage page = pdfImage.Tag as SmoothNoozPage;
        if (page != null)
        {
          if (page.PdfUri != null)
            System.Windows.Browser.HtmlPage.Window.Navigate(page.PdfUri, "_blank");
        }
      }
    }

    /// <summary>
    /// Swaps in the hover icon; PdfBtn_MouseLeave swaps the plain one back, and each swap loads a
    /// new BitmapImage from the relative path.
    /// </summary>
    private void PdfBtn_MouseEnter(object sender, MouseEventArgs e)
    {
      Image pdfImage = sender as Image;
      if (pdfImage != null)
      {
        SmoothNoozPage page = pdfImage.Tag as SmoothNoozPage;
        if (page != null)
        {
          if (page.PdfUri != null)
            pdfImage.Source = new BitmapImage(new Uri("/misc/pdf_file - hover.png", UriKind.Relative));
        }
      }
    }

    private void PdfBtn_MouseLeave(object sender, MouseEventArgs e)
    {
      Image pdfImage = sender as Image;
      if (pdfImage != null)
      {
        SmoothNoozPage page = pdfImage.Tag as SmoothNoozPage;
        if (page != null)
        {
          if (page.PdfUri != null)
            pdfImage.Source = new BitmapImage(new Uri("/misc/pdf_file.png", UriKind.Relative));
        }
      }
    }

    /// <summary>
    /// Removes the glow set by PageThumb_MouseEnter, reaching the image through the item's Tag.
    /// </summary>
    private void PageThumb_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        ListBoxItem lbi = sender as ListBoxItem;
        if (lbi != null)
        {
          Image thumb = lbi.Tag as Image;
          if (thumb != null)
          {
            thumb.Effect = null;
          }
        }
      }
      catch (Exception exc)
      {
        exc.ToString();         // Ignorable
      }
    }

    /// <summary>
    /// The glow is a drop shadow with zero depth, so it spreads evenly round the thumbnail with a
    /// 15-pixel blur in a fixed opaque color.
    /// </summary>
    private void PageThumb_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        ListBoxItem lbi = sender as ListBoxItem;
        if (lbi != null)
        {
          Image thumb = lbi.Tag as Image;
          if (thumb != null)
          {
            DropShadowEffect glow = new DropShadowEffect();
            glow.Color = Color.FromArgb(255, 255, 215, 0);
            glow.ShadowDepth = 0;
            glow.BlurRadius = 15;
            thumb.Effect = glow;
          }
        }
      }
      catch (Exception exc)
      {
        exc.ToString();         // Ignorable
      }
    }

    /// <summary>
    /// The sender is the thumbnail image itself, whose Tag holds the page, so ZoomToPage receives
    /// that page directly.
    /// </summary>
    private void PageThumb_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        Image thumb = sender as Image;
        if (thumb != null)
        {
          SmoothNoozPage page = thumb.Tag as SmoothNoozPage;
          if (page != null)
          {
            ZoomToPage(page, true);
          }
        }
      }
      catch (Exception exc)
      {
        exc.ToString();         // Ignorable
      }
    }

    /// <summary>
    /// Adds a story to the "All Stories" list, plus the per-section and per-desk lists.
    /// </summary>
    private void AddStoryToStoriesPane(SmoothNoozPage pageOfStory, SmoothNoozStory story)
    {
      // Section and desk come from the page, not the story, so every story of a page lands in the
      // same section and desk tabs.
      string strSection = pageOfStory.SectionHeader;
      string strDesk = pageOfStory.Desk;

      // A fresh item is built for every list, because one UI element cannot belong to two list
      // boxes.
      ListBoxItem lbi = PrepareStoryListboxItem(pageOfStory, story);
      // Every story goes into All Stories, whatever its section or desk.
      _AllStoriesListbox.Items.Add(lbi);

      ListboxEx listbox;
      // Stories whose page has no section or desk appear only under All Stories.
      if (!String.IsNullOrEmpty(strSection))
      {
        lbi = PrepareStoryListboxItem(pageOfStory, story);
        // The first story of a section creates its listbox with the same two wheel handlers that
        // InitializeStoriesPane attaches to the fixed lists.
        if (_dictStoriesBySection.TryGetValue(strSection, out listbox))
        {
          listbox.Items.Add(lbi);
        }
        else
        {
          listbox = new ListboxEx();
          listbox.MouseWheel += new MouseWheelEventHandler(StoriesListbox_MouseWheel);
          listbox.OnMouseWheelEvent += new ListboxEx.MouseWheelEventHandler(OnStoryListMouseWheelEvent);
          _dictStoriesBySection.Add(strSection, listbox);
          listbox.Items.Add(lbi);
        }
      }

      // The desk list is filled the same way as the section list, with its own freshly built item.
      if (!String.IsNullOrEmpty(strDesk))
      {
        lbi = PrepareStoryListboxItem(pageOfStory, story);
        if (_dictStoriesByDesk.TryGetValue(strDesk, out listbox))
        {
          listbox.Items.Add(lbi);
        }
        else
        {
          listbox = new ListboxEx();
          listbox.MouseWheel += new MouseWheelEventHandler(StoriesListbox_MouseWheel);
          listbox.OnMouseWheelEvent += new ListboxEx.MouseWheelEventHandler(OnStoryListMouseWheelEvent);
          _dictStoriesByDesk.Add(strDesk, listbox);
          listbox.Items.Add(lbi);
        }
      }
    }

    /// <summary>
    /// Builds the list item for one story: marker, story text link, headline, byline, summary and page name.
    /// </summary>
    private ListBoxItem PrepareStoryListboxItem(SmoothNoozPage pageOfStory, SmoothNoozStory story)
    {
      // Columns, left to right: 18-pixel marker, 16-pixel story-text link, star-width text and an
      // Auto column for the page name; four rows are added, but only rows 0 to 2 receive children.
      Grid grid = new Grid();

      ColumnDefinition cdefMarker = new ColumnDefinition();
      cdefMarker.Width = new GridLength(18, GridUnitType.Pixel);
      grid.ColumnDefinitions.Add(cdefMarker);
      ColumnDefinition cdefLink = new ColumnDefinition();
      cdefLink.Width = new GridLength(16, GridUnitType.Pixel);
      grid.ColumnDefinitions.Add(cdefLink);
      ColumnDefinition cdefText = new ColumnDefinition();
      cdefText.Width = new GridLength(1, GridUnitType.Star);
      grid.ColumnDefinitions.Add(cdefText);
      ColumnDefinition cdefPage = new ColumnDefinition();
      // The 16 is ignored since Auto sizes the column to the page name.
      cdefPage.Width = new GridLength(16, GridUnitType.Auto);
      grid.ColumnDefinitions.Add(cdefPage);

      grid.RowDefinitions.Add(new RowDefinition());
      grid.RowDefinitions.Add(new RowDefinition());
      grid.RowDefinitions.Add(new RowDefinition());
      grid.RowDefinitions.Add(new RowDefinition());

      // Headline
      TextBlock headline = new TextBlock();
      // The string Tags identify each text part for ApplyStoriesPrefs and the view-mode methods;
      // every TextBlock here must have one, because those methods call Tag.ToString().
      headline.Tag = "Headline";
      // The headline wraps within column 2 and shares row 0 with the page name in column 3.
      headline.TextWrapping = TextWrapping.Wrap;
      headline.Text = story.Headline;
      App.Preferences.PreferenceFont headlineFont = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_HeadlineFontDefNum);
      headline.FontFamily = headlineFont.FamilyAsFamily;
      headline.FontSize = headlineFont.Size;
      headline.FontWeight = headlineFont.Weight;
      headline.FontStyle = headlineFont.Style;
      headline.Foreground = new SolidColorBrush(headlineFont.Color);
      headline.Padding = new Thickness(4, 0, 4, 0);
      Grid.SetRow(headline, 0);
      // SetHeadlineFocusEffect finds the headline by row 0 and column 2, so these two settings
      // must not change without changing that method too.
      Grid.SetColumn(headline, 2);
      grid.Children.Add(headline);

      // Byline
      TextBlock byline = new TextBlock();
      byline.Tag = "Byline";
      byline.TextWrapping = TextWrapping.Wrap;
      // Assumes Byline and StoryText are not null.
      byline.Text = story.Byline.TrimEnd(null);
      App.Preferences.PreferenceFont bylineFont = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_BylineFontDefNum);
      byline.FontFamily = bylineFont.FamilyAsFamily;
      byline.FontSize = bylineFont.Size;
      byline.FontWeight = bylineFont.Weight;
      byline.FontStyle = bylineFont.Style;
      byline.Foreground = new SolidColorBrush(bylineFont.Color);
      byline.Padding = new Thickness(4, 0, 4, 0);
      Grid.SetRow(byline, 1);
      Grid.SetColumn(byline, 2);
      // Byline and summary span columns 2 and 3, so they also use the width beneath the page name.
      Grid.SetColumnSpan(byline, 2);
      grid.Children.Add(byline);

      // The initial visibility follows the byline preference and hides an empty byline; the
      // display methods reset it whenever the stories are redrawn.
      if ((App.Current as App)._preferences.StoryPane_ShowByline && story.Byline.Length > 0)
        byline.Visibility = Visibility.Visible;
      else
        byline.Visibility = Visibility.Collapsed;

      // Summary
      TextBlock summary = new TextBlock();
      // The summary is the first StorySummaryLength characters of the story with trailing
      // whitespace trimmed and " ..." appended; with a length of 40, a story whose 40th character
      // ends "said the " shows "...said the ...".
      summary.Tag = "Summary";
      summary.TextWrapping = TextWrapping.Wrap;
      // Substring throws if StorySummaryLength is longer than the text, and the error goes to the
      // caller's catch.
      summary.Text = story.StoryText.Substring(0, story.StorySummaryLength).TrimEnd(null) + " ...";
      App.Preferences.PreferenceFont storyFont = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_StoryFontDefNum);
      summary.FontFamily = storyFont.FamilyAsFamily;
      summary.FontSize = storyFont.Size;
      summary.FontWeight = storyFont.Weight;
      summary.FontStyle = storyFont.Style;
      summary.Foreground = new SolidColorBrush(storyFont.Color);
      summary.Padding = new Thickness(4, 0, 4, 0);
      Grid.SetRow(summary, 2);
      Grid.SetColumn(summary, 2);
      Grid.SetColumnSpan(summary, 2);
      grid.Children.Add(summary);

      // Page name
      TextBlock pageName = new TextBlock();
      // The page name sits at the right of row 0 in column 3 and is always semi-bold, whatever
      // weight the font preference gives.
      pageName.Tag = "Page";
      pageName.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
      pageName.TextWrapping = TextWrapping.Wrap;
      pageName.TextAlignment = TextAlignment.Right;
      // The name is shown on every item so a story in a mixed list still tells which page it is
      // from.
      pageName.Text = pageOfStory.PageName.ToString();
      pageName.FontFamily = storyFont.FamilyAsFamily;
      pageName.FontSize = storyFont.Size;
      pageName.FontWeight = FontWeights.SemiBold;
      pageName.Foreground = new SolidColorBrush(storyFont.Color);
      pageName.Padding = new Thickness(4, 0, 4, 2);
      Grid.SetRow(pageName, 0);
      Grid.SetColumn(pageName, 3);
      grid.Children.Add(pageName);

      // Marker image (idle / pinned / hover)
      Image marker = new Image();
      // Every marker starts idle; SetStoryBtnImageFromLbi, IdleAllStoryButtonImages and
      // ProcessStoryMouseClick later change its picture and Tag together.
      marker.Source = new BitmapImage(new Uri(IdleStoryMarkerUri, UriKind.Relative));
      // The marker's Tag holds its state; ProcessStoryMouseClick and IdleAllStoryButtonImages read
      // it. The marker must stay the only Image in column 0.
      marker.Tag = StoryBtnImageState.Idle;
      marker.Margin = new Thickness(0, 0, 2, 0);
      Grid.SetRow(marker, 0);
      Grid.SetColumn(marker, 0);
      grid.Children.Add(marker);

      // Link to the full story text
      HyperlinkButton storyLink = new HyperlinkButton();
      // The story-text link is a HyperlinkButton whose content is an icon image; the image, not
      // the button, carries the hover and click handlers below.
      Image storyLinkImage = new Image();
      storyLinkImage.Source = new BitmapImage(new Uri("/misc/StoryText.png", UriKind.Relative));
      storyLink.Margin = new Thickness(0, 2, 0, 0);
      storyLinkImage.Margin = new Thickness(0);
      storyLink.Content = storyLinkImage;
      // The link navigates to the relative "/StoryText" address, after
      // StoryTextImage_MouseLeftButtonDown has set the context it needs.
      storyLink.NavigateUri = new Uri("/StoryText", UriKind.Relative);
      storyLink.VerticalAlignment = System.Windows.VerticalAlignment.Center;
      Grid.SetRow(storyLink, 0);
      Grid.SetColumn(storyLink, 1);
      grid.Children.Add(storyLink);

      storyLinkImage.MouseEnter += new MouseEventHandler(StoryTextImage_MouseEnter);
      storyLinkImage.MouseLeave += new MouseEventHandler(StoryTextImage_MouseLeave);
      // This handler sets the story context and leaves the event unhandled, so the link then
      // navigates to /StoryText.
      storyLinkImage.MouseLeftButtonDown += new MouseButtonEventHandler(StoryTextImage_MouseLeftButtonDown);

      // The item's Tag is the story; the hover, click, tab-selection and story-text handlers all
      // read the story back from it.
      ListBoxItem lbi = new ListBoxItem();
      lbi.Style = (Style)Resources["ListBoxItemStyle"];
      lbi.Tag = story;
      lbi.MouseEnter += new MouseEventHandler(StoryItem_MouseEnter);
      lbi.MouseLeave += new MouseEventHandler(StoryItem_MouseLeave);
      lbi.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
      lbi.Margin = new Thickness(3, 0, 3, 0);
      lbi.Content = grid;
      // The click handler is on the grid rather than the item, so a click on any part of the row's
      // content reaches it by bubbling.
      grid.MouseLeftButtonDown += new MouseButtonEventHandler(StoryItemGrid_MouseLeftButtonDown);

      return lbi;
    }

    /// <summary>
    /// Rebuilds the tabs of the stories pane for the requested display mode and saves it as a preference.
    /// </summary>
    private void SetStoryPaneDisplayMode(App.Preferences.StoryPaneDisplayMode mode, bool bForce)
    {
      // Unless forced, selecting the mode that is already current does nothing.
      if (!bForce && (App.Current as App)._preferences.StoryPane_DisplayMode == mode)
        return;

      // Any exception while rebuilding the tabs is reported in an ErrorWindow instead of
      // propagating.
      try
      {
        // Detach the listboxes from their current tabs so they can be placed in new ones
        foreach (TabItem ti in StoryPaneTabControl.Items)
          ti.Content = null;
        // Each listbox can be the content of only one tab at a time, which is why the old tabs'
        // contents are cleared before the items are removed.
        StoryPaneTabControl.Items.Clear();

        _AllStoriesListbox.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        _AllStoriesListbox.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

        TabItem tabItem;
        TextBlock header;
        // The desk and section modes differ only in which dictionary supplies the extra tabs after
        // All Stories.
        if (mode == App.Preferences.StoryPaneDisplayMode.ByDesk)
        {
          tabItem = new TabItem();
          tabItem.Content = _AllStoriesListbox;
          header = new TextBlock();
          header.Text = "All Stories";
          tabItem.Header = header;
          StoryPaneTabControl.Items.Add(tabItem);

          // One tab per desk, headed by the desk name; the per-list alignment is set here because
          // these lists are created in AddStoryToStoriesPane without it.
          foreach (KeyValuePair<string, ListboxEx> kvp in _dictStoriesByDesk)
          {
            tabItem = new TabItem();
            tabItem.Content = kvp.Value;
            header = new TextBlock();
            header.Text = kvp.Key;
            tabItem.Header = header;
            StoryPaneTabControl.Items.Add(tabItem);
            kvp.Value.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            kvp.Value.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
          }

          // The headline view-option combo applies only to story lists, so it is shown in both
          // story modes.
          HeadlineStoryViewOptionCBox.Visibility = Visibility.Visible;
          // The story modes use fixed 300-pixel panels; only the thumbnail mode sizes to the
          // pages.
          LeftPanelColumn.Width = new GridLength(300, GridUnitType.Pixel);
          RightPanelColumn.Width = new GridLength(300, GridUnitType.Pixel);
        }
        else if (mode == App.Preferences.StoryPaneDisplayMode.BySection)
        {
          tabItem = new TabItem();
          tabItem.Content = _AllStoriesListbox;
          header = new TextBlock();
          header.Text = "All Stories";
          tabItem.Header = header;
          StoryPaneTabControl.Items.Add(tabItem);

          foreach (KeyValuePair<string, ListboxEx> kvp in _dictStoriesBySection)
          {
            tabItem = new TabItem();
            tabItem.Content = kvp.Value;
            header = new TextBlock();
            header.Text = kvp.Key;
            tabItem.Header = header;
            StoryPaneTabControl.Items.Add(tabItem);
            kvp.Value.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            kvp.Value.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
          }

          HeadlineStoryViewOptionCBox.Visibility = Visibility.Visible;
          LeftPanelColumn.Width = new GridLength(300, GridUnitType.Pixel);
          RightPanelColumn.Width = new GridLength(300, GridUnitType.Pixel);
        }
        else if (mode == App.Preferences.StoryPaneDisplayMode.PageThumbs)
        {
          // Thumbnail mode has a single tab holding the page thumbnail list.
          tabItem = new TabItem();
          tabItem.Content = _PageThumbsListbox;
          header = new TextBlock();
          header.Text = "Thumbnails";
          tabItem.Header = header;
          StoryPaneTabControl.Items.Add(tabItem);

          // RedrawStories returns early in thumbnail mode, so the view-option combo is hidden as
          // it would have no effect.
          HeadlineStoryViewOptionCBox.Visibility = Visibility.Collapsed;

          // Find the width of the vertical scrollbar so the panel is wide enough for the thumbnails
          double cxScrollBar = 20.0;
          // When the list has no ScrollViewer yet, the 20-pixel default stands in for the
          // scrollbar width.
          ScrollViewer sv = _PageThumbsListbox.ScrollViewer;
          if (sv != null)
          {
            // The first vertical ScrollBar among the viewer's visual descendants supplies the
            // width, and the loop stops there.
            IEnumerable<DependencyObject> descendants = sv.GetVisualDescendants();
            foreach (DependencyObject dobj in descendants)
            {
              ScrollBar scrollBar = dobj as ScrollBar;
              if (scrollBar != null && scrollBar.Orientation == Orientation.Vertical)
              {
                cxScrollBar = scrollBar.ActualWidth;
                break;
              }
            }
          }

          // Without a known page height the ratio cannot be formed, so the panel columns keep
          // their previous widths.
          if (_largestPageHeight > 0)
          {
            // For example, pages 0.1 x 0.15 give 256 x 0.667 = 171, and 171 + 20 + 30 + 40 = 261
            // pixels.
            double cxPanel = cxPageThumbHeight * (_largestPageWidth / _largestPageHeight) + cxScrollBar + cxPdfIcon + 40;
            LeftPanelColumn.Width = new GridLength(cxPanel, GridUnitType.Pixel);
            RightPanelColumn.Width = new GridLength(cxPanel, GridUnitType.Pixel);
          }
        }
        else
        {
          // An unknown mode asserts in debug builds and returns after the tabs were already
          // cleared, leaving the tab control empty and the preference unchanged.
          System.Diagnostics.Debug.Assert(false);
          return;
        }

        // Selecting tab 0 raises the tab SelectionChanged event, which redraws the stories and
        // zooms to the first story's page.
        StoryPaneTabControl.SelectedIndex = 0;

        // Selecting the matching combo item keeps the display-mode combo in step when this method
        // is called from code, such as at startup or with bForce.
        if (mode == App.Preferences.StoryPaneDisplayMode.BySection)
          StoryPaneDisplayModeCBox.SelectedItem = StoriesBySectionCbi;
        else if (mode == App.Preferences.StoryPaneDisplayMode.ByDesk)
          StoryPaneDisplayModeCBox.SelectedItem = StoriesByDeskCbi;
        else if (mode == App.Preferences.StoryPaneDisplayMode.PageThumbs)
          StoryPaneDisplayModeCBox.SelectedItem = ShowPageThumbsCbi;

        // Horizontal scrolling is turned off so long headlines wrap within the panel width, and
        // the list starts at its top.
        if (_AllStoriesListbox.ScrollViewer != null)
        {
          _AllStoriesListbox.ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
          _AllStoriesListbox.ScrollViewer.ScrollToTop();
        }

        // In the layout grid the stories panel takes column 1 and the news area column 2 when the
        // panel is on the left, and the news area column 1 and the panel column 3 when on the
        // right; the 7-pixel margins go on the side facing the news area.
        if ((App.Current as App)._preferences.StoryPane_Position == App.Preferences.StoriesPaneSide.Left)
        {
          Grid.SetColumn(NewsScapeGrid, 2);
          Grid.SetColumn(StoriesPanelGrid, 1);
          StoryPaneTabControl.Margin = new Thickness(0, 0, 7, 0);
          HeadlineStoryViewOptionCBox.Margin = new Thickness(0, 2, 7, 5);
          StoryPaneDisplayModeCBox.Margin = new Thickness(0, 0, 7, 7);
        }
        else if ((App.Current as App)._preferences.StoryPane_Position == App.Preferences.StoriesPaneSide.Right)
        {
          Grid.SetColumn(NewsScapeGrid, 1);
          Grid.SetColumn(StoriesPanelGrid, 3);
          StoryPaneTabControl.Margin = new Thickness(7, 0, 0, 0);
          HeadlineStoryViewOptionCBox.Margin = new Thickness(7, 2, 0, 5);
          StoryPaneDisplayModeCBox.Margin = new Thickness(7, 0, 0, 7);
        }

        (App.Current as App)._preferences.StoryPane_DisplayMode = mode;
        (App.Current as App)._preferences.Update(true);
      }
      catch (Exception exc)
      {
        // The ErrorWindow shows the exception to the user as a child window.
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    /// <summary>
    /// Runs on every tab change, including the one SetStoryPaneDisplayMode causes by selecting tab
    /// 0.
    /// </summary>
    private void StoryPaneTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        TabItem tabItem = StoryPaneTabControl.SelectedItem as TabItem;
        if (tabItem == null)
          return;

        ListboxEx listbox = tabItem.Content as ListboxEx;
        if (listbox == null)
        {
          System.Diagnostics.Debug.Assert(false);
          return;
        }

        // Only the visible list gets the current view option, so each list is redrawn when its tab
        // is shown.
        RedrawStories();

        // Each newly shown list starts at the top with horizontal scrolling off, as the All
        // Stories list does.
        if (listbox.ScrollViewer != null)
        {
          listbox.ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
          listbox.ScrollViewer.ScrollToTop();
        }

        // Switching tabs drops any pinning and focus
        _pinnedLbi = null;
        // Both calls accept a null item, so switching tabs with nothing focused is harmless.
        SetHeadlineFocusEffect(_lastFocusedLbi, false);
        RemoveStoryFocus(_lastFocusedLbi);
        _lastFocusedLbi = null;

        // The markers in the tab being left are reset, since the pin they may show has just been
        // dropped.
        if (e.RemovedItems.Count > 0)
        {
          tabItem = e.RemovedItems[0] as TabItem;
          if (tabItem != null)
          {
            listbox = tabItem.Content as ListboxEx;
            if (listbox != null)
              IdleAllStoryButtonImages(listbox);
            else
              System.Diagnostics.Debug.Assert(false);
          }
        }

        // The old tab's header loses its highlight and the new one gains it below, so exactly the
        // selected tab is highlighted.
        if (e.RemovedItems.Count > 0)
        {
          tabItem = e.RemovedItems[0] as TabItem;
          if (tabItem != null)
            SetStoryPaneTabItemHighlightEffect(tabItem, false);
        }

        if (e.AddedItems.Count > 0)
        {
          tabItem = e.AddedItems[0] as TabItem;
          if (tabItem != null)
          {
            // Highlighting happens before the zoom, so the header changes even if the list is
            // empty.
            SetStoryPaneTabItemHighlightEffect(tabItem, true);

            // Show the page of the first story in the newly selected list
            listbox = tabItem.Content as ListboxEx;
            // If a tab's content is not a ListboxEx, listbox is null here and the catch handles
            // it.
            if (listbox.Items.Count > 0)
            {
              ListBoxItem firstLbi = listbox.Items[0] as ListBoxItem;
              if (firstLbi != null)
              {
                SmoothNoozStory story = firstLbi.Tag as SmoothNoozStory;
                if (story != null)
                {
                  SmoothNoozPage page;
                  // The story's ParentPageObjectId is looked up in _dictSmoothNoozPages; if the
                  // page is not found, the view stays where it was.
                  if (_dictSmoothNoozPages.TryGetValue(story.ParentPageObjectId, out page))
                  {
                    ZoomToPage(page, true);
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    /// <summary>
    /// Works only on tabs whose header is a TextBlock, as every tab built in
    /// SetStoryPaneDisplayMode is.
    /// </summary>
    private void SetStoryPaneTabItemHighlightEffect(TabItem tabitem, bool bShow)
    {
      if (tabitem == null)
        return;

      TextBlock header = tabitem.Header as TextBlock;
      if (header != null)
      {
        if (bShow)
        {
          header.FontWeight = FontWeights.Bold;
          // The selected header becomes bold in a fixed opaque color; the unselected state
          // restores normal weight and black.
          header.Foreground = new SolidColorBrush(Color.FromArgb(255, 4, 96, 20));
        }
        else
        {
          header.FontWeight = FontWeights.Normal;
          header.Foreground = new SolidColorBrush(Colors.Black);
        }
      }
    }

    /// <summary>
    /// Re-applies the stories pane preferences (side and fonts) after they were changed.
    /// </summary>
    private void ApplyStoriesPrefs()
    {
      // The columns are swapped only when the current layout is on the other side, so the call
      // does nothing if the side already matches.
      if ((App.Current as App)._preferences.StoryPane_Position == App.Preferences.StoriesPaneSide.Left)
      {
        // The columns are swapped only when the layout is on the other side, so the call does
        // nothing if the side is already right.
        if (Grid.GetColumn(NewsScapeGrid) == 1)
        {
          Grid.SetColumn(NewsScapeGrid, 2);
          Grid.SetColumn(StoriesPanelGrid, 1);
          StoryPaneTabControl.Margin = new Thickness(0, 0, 7, 0);
          HeadlineStoryViewOptionCBox.Margin = new Thickness(0, 2, 7, 5);
          StoryPaneDisplayModeCBox.Margin = new Thickness(0, 0, 7, 7);
        }
      }
      else if ((App.Current as App)._preferences.StoryPane_Position == App.Preferences.StoriesPaneSide.Right)
      {
        if (Grid.GetColumn(NewsScapeGrid) == 2)
        {
          Grid.SetColumn(NewsScapeGrid, 1);
          Grid.SetColumn(StoriesPanelGrid, 3);
          StoryPaneTabControl.Margin = new Thickness(7, 0, 0, 0);
          HeadlineStoryViewOptionCBox.Margin = new Thickness(7, 2, 0, 5);
          StoryPaneDisplayModeCBox.Margin = new Thickness(7, 0, 0, 7);
        }
      }

      // Only the selected tab's list is refreshed here.
      TabItem tabItem = StoryPaneTabControl.SelectedItem as TabItem;
      if (tabItem == null)
        return;

      ListboxEx listbox = tabItem.Content as ListboxEx;
      if (listbox == null)
      {
        System.Diagnostics.Debug.Assert(false);
        return;
      }

      // Only the selected tab's items get the new fonts; the other lists keep the old ones until
      // they are rebuilt.
      foreach (FrameworkElement item in listbox.Items)
      {
        // Items that are not ListBoxItems, or whose content is not a Grid, are skipped.
        ListBoxItem lbi = item as ListBoxItem;
        if (lbi == null)
          continue;

        Grid grid = lbi.Content as Grid;
        if (grid == null)
          continue;

        // Children whose Tag is not a string are skipped; the marker's Tag is a StoryBtnImageState
        // and the story link has no Tag, so neither is touched.
        foreach (FrameworkElement child in grid.Children)
        {
          string strTag = child.Tag as string;
          if (strTag == null)
            continue;

          if (strTag == "Headline")
          {
            TextBlock headline = child as TextBlock;
            App.Preferences.PreferenceFont font = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_HeadlineFontDefNum);
            headline.FontFamily = font.FamilyAsFamily;
            headline.FontSize = font.Size;
            headline.FontWeight = font.Weight;
            headline.FontStyle = font.Style;
            headline.Foreground = new SolidColorBrush(font.Color);
          }
          else if (strTag == "Byline")
          {
            TextBlock byline = child as TextBlock;
            App.Preferences.PreferenceFont font = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_BylineFontDefNum);
            byline.FontFamily = font.FamilyAsFamily;
            byline.FontSize = font.Size;
            byline.FontWeight = font.Weight;
            byline.FontStyle = font.Style;
            byline.Foreground = new SolidColorBrush(font.Color);
            // This sets visibility from the preference alone, but RedrawStories at the end of the
            // method reapplies the visibility rules of the current view option.
            if ((App.Current as App)._preferences.StoryPane_ShowByline)
              byline.Visibility = Visibility.Visible;
            else
              byline.Visibility = Visibility.Collapsed;
          }
          else if (strTag == "Summary")
          {
            TextBlock summary = child as TextBlock;
            App.Preferences.PreferenceFont font = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_StoryFontDefNum);
            summary.FontFamily = font.FamilyAsFamily;
            summary.FontSize = font.Size;
            summary.FontWeight = font.Weight;
            summary.FontStyle = font.Style;
            summary.Foreground = new SolidColorBrush(font.Color);
          }
          else if (strTag == "Page")
          {
            TextBlock pageName = child as TextBlock;
            App.Preferences.PreferenceFont font = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_StoryFontDefNum);
            pageName.FontFamily = font.FamilyAsFamily;
            pageName.FontSize = font.Size;
            pageName.FontStyle = font.Style;
            // The page name keeps its fixed semi-bold weight, as in PrepareStoryListboxItem.
            pageName.FontWeight = FontWeights.SemiBold;
            pageName.Foreground = new SolidColorBrush(font.Color);
          }
        }
      }

      // The redraw applies the current view option to the freshly restyled items.
      RedrawStories();
    }

    /// <summary>
    /// Shows or removes the glow on the headline of a story item.
    /// </summary>
    private void SetHeadlineFocusEffect(ListBoxItem lbiToEffect, bool bShow)
    {
      // A null item is accepted and ignored, so callers may pass _lastFocusedLbi without checking
      // it.
      if (lbiToEffect == null)
        return;

      Grid grid = lbiToEffect.Content as Grid;
      if (grid == null)
        return;

      // The search stops at the first TextBlock found in that cell.
      foreach (FrameworkElement child in grid.Children)
      {
        // The headline is found by its grid position, row 0 and column 2, not by its Tag.
        if (Grid.GetRow(child) == 0 && Grid.GetColumn(child) == 2)
        {
          TextBlock headline = child as TextBlock;
          if (headline != null)
          {
            if (bShow)
            {
              // Focus shows as a yellow, zero-depth glow with a 12-pixel blur and a fixed dark
              // foreground on the headline.
              DropShadowEffect glow = new DropShadowEffect();
              glow.Opacity = 0.8;
              glow.ShadowDepth = 0;
              glow.BlurRadius = 12;
              glow.Color = Colors.Yellow;
              headline.Foreground = new SolidColorBrush(Color.FromArgb(255, 128, 0, 0));
              headline.Effect = glow;
            }
            else
            {
              App.Preferences.PreferenceFont font = (App.Current as App)._preferences.GetPreferenceFont((App.Current as App)._preferences.StoryPane_HeadlineFontDefNum);
              // Turning the glow off restores the preferred headline color, not any color set
              // earlier.
              headline.Foreground = font.ColorAsBrush;
              headline.Effect = null;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Sets the story and page context for the story text page before the hyperlink navigates there.
    /// </summary>
    private void StoryTextImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      (App.Current as App).StoryContext = null;
      (App.Current as App).PageContext = null;

      // Both contexts are cleared first, so a failed lookup below leaves them null rather than
      // pointing at a previously opened story.
      Image image = sender as Image;
      if (image != null)
      {
        // The icon is reset to its plain image because the mouse will leave it as the navigation
        // happens.
        image.Source = new BitmapImage(new Uri("/misc/StoryText.png", UriKind.Relative));

        // The walk Image, HyperlinkButton, Grid, ListBoxItem follows the nesting built by
        // PrepareStoryListboxItem; any break in it is asserted in debug builds and leaves both
        // contexts null.
        HyperlinkButton link = image.Parent as HyperlinkButton;
        if (link != null)
        {
          Grid grid = link.Parent as Grid;
          if (grid != null)
          {
            ListBoxItem lbi = grid.Parent as ListBoxItem;
            if (lbi != null)
            {
              SmoothNoozStory story = lbi.Tag as SmoothNoozStory;
              if (story != null)
              {
                (App.Current as App).StoryContext = story;

                SmoothNoozPage page;
                if (_dictSmoothNoozPages.TryGetValue(story.ParentPageObjectId, out page))
                  (App.Current as App).PageContext = page;
              }
            }
            else
            {
              System.Diagnostics.Debug.Assert(false, "Object Hierarchy not as expected");
            }
          }
          else
          {
            System.Diagnostics.Debug.Assert(false, "Object Hierarchy not as expected");
          }
        }
        else
        {
          System.Diagnostics.Debug.Assert(false, "Object Hierarchy not as expected");
        }
      }

      // Let the hyperlink do the navigation
      e.Handled = false;
    }

    /// <summary>
    /// Restores the plain story-text icon when the mouse leaves it.
    /// </summary>
    private void StoryTextImage_MouseLeave(object sender, MouseEventArgs e)
    {
      Image image = sender as Image;
      if (image != null)
        image.Source = new BitmapImage(new Uri("/misc/StoryText.png", UriKind.Relative));
    }

    /// <summary>
    /// Shows the hover version of the story-text icon.
    /// </summary>
    private void StoryTextImage_MouseEnter(object sender, MouseEventArgs e)
    {
      Image image = sender as Image;
      if (image != null)
        image.Source = new BitmapImage(new Uri("/misc/StoryText - Hover.png", UriKind.Relative));
    }

    /// <summary>
    /// Turns a click anywhere on a story row into a pin toggle on that row's marker.
    /// </summary>
    private void StoryItemGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      Grid grid = sender as Grid;
      if (grid == null)
        return;

      // The marker image lives in column 0
      foreach (FrameworkElement child in grid.Children)
      {
        // The story-text icon is inside the HyperlinkButton rather than a direct grid child, so
        // the marker is the only Image this loop can match.
        Image marker = child as Image;
        // The click anywhere on the row is handled as a click on its marker.
        if (marker != null && Grid.GetColumn(marker) == 0)
        {
          ProcessStoryMouseClick(marker);
          break;
        }
      }
    }

    /// <summary>
    /// Resets all the story markers of a list (the selected tab's list if null) to idle, dropping any pinning.
    /// </summary>
    private void IdleAllStoryButtonImages(ListboxEx listbox)
    {
      // A null argument means the list in the selected tab.
      if (listbox == null)
      {
        TabItem tabItem = StoryPaneTabControl.SelectedItem as TabItem;
        if (tabItem == null)
          return;

        listbox = tabItem.Content as ListboxEx;
        if (listbox == null)
        {
          System.Diagnostics.Debug.Assert(false);
          return;
        }
      }

      // The thumbnail list has no story markers and is skipped, but the pin is still released.
      if (!listbox.Equals(_PageThumbsListbox))
      {
        // Every item in a story list is a ListBoxItem built by PrepareStoryListboxItem, which the
        // typed foreach relies on.
        foreach (ListBoxItem lbi in listbox.Items)
        {
          Grid grid = lbi.Content as Grid;
          if (grid == null)
            continue;

          foreach (FrameworkElement child in grid.Children)
          {
            Image marker = child as Image;
            if (marker != null && Grid.GetColumn(marker) == 0)
            {
              marker.Tag = StoryBtnImageState.Idle;
              marker.Source = new BitmapImage(new Uri(IdleStoryMarkerUri, UriKind.Relative));
            }
          }
        }
      }

      // Resetting the markers also releases the pin, whatever list was passed.
      _pinnedLbi = null;
    }

    /// <summary>
    /// Toggles the pinned state of the story whose marker was clicked.
    /// </summary>
    private void ProcessStoryMouseClick(Image btnImage)
    {
      // The Tag must hold a StoryBtnImageState; any other value makes this cast throw.
      switch ((StoryBtnImageState)btnImage.Tag)
      {
        // An idle or hovered marker becomes pinned; if another story was already pinned, its focus
        // is removed and the selected tab's markers are reset first.
        case StoryBtnImageState.Idle:
        case StoryBtnImageState.MouseOverStoryNotPinned:
          if (_pinnedLbi != null)
          {
            SmoothNoozStory pinnedStory = _pinnedLbi.Tag as SmoothNoozStory;
            // This assumes a pinned story is also the focused one; if _lastFocusedLbi is null this
            // line throws.
            SmoothNoozStory focusedStory = _lastFocusedLbi.Tag as SmoothNoozStory;
            System.Diagnostics.Debug.Assert(pinnedStory != null && focusedStory != null);
            if (pinnedStory != null && focusedStory != null)
              System.Diagnostics.Debug.Assert(focusedStory.ObjectId == pinnedStory.ObjectId);

            // RemoveStoryFocus undoes what SelectedStoryChange did for the previously focused
            // story.
            RemoveStoryFocus(_lastFocusedLbi);
            IdleAllStoryButtonImages(null);
          }

          // The clicked marker is set to pinned after the reset above, so it is not turned back to
          // idle.
          btnImage.Source = new BitmapImage(new Uri(PinnedStoryMarkerUri, UriKind.Relative));
          btnImage.Tag = StoryBtnImageState.Pinned;

          Grid grid = btnImage.Parent as Grid;
          if (grid != null)
          {
            ListBoxItem lbi = grid.Parent as ListBoxItem;
            if (lbi != null)
            {
              SmoothNoozStory story = lbi.Tag as SmoothNoozStory;
              if (story != null)
              {
                // The old headline's glow is removed before the new item is pinned, then
                // SelectedStoryChange shows the story and its headline gets the glow.
                SetHeadlineFocusEffect(_lastFocusedLbi, false);
                _pinnedLbi = lbi;
                SelectedStoryChange(lbi);
                SetHeadlineFocusEffect(_pinnedLbi, true);
              }
            }
          }
          break;

        // Clicking a pinned marker releases the pin without removing the story's focus or glow.
        case StoryBtnImageState.Pinned:
          // Unpinning shows the hover marker, since the mouse is still over the item.
          btnImage.Source = new BitmapImage(new Uri(MouseHoverNotPinnedStoryMarkerUri, UriKind.Relative));
          btnImage.Tag = StoryBtnImageState.MouseOverStoryNotPinned;
          _pinnedLbi = null;
          break;

        // Any other enum value is treated as idle.
        default:
          btnImage.Source = new BitmapImage(new Uri(IdleStoryMarkerUri, UriKind.Relative));
          btnImage.Tag = StoryBtnImageState.Idle;
          break;
      }
    }

    /// <summary>
    /// Applies the current view option to the selected tab's list; the thumbnail test uses the
    /// combo's selection, not the saved preference.
    /// </summary>
    private void RedrawStories()
    {
      // The thumbnail list has no headline parts to show or hide.
      if (StoryPaneDisplayModeCBox.SelectedItem == ShowPageThumbsCbi)
        return;

      switch (_StoriesPanelViewOption)
      {
        case StoriesPanelViewOption.HeadlinesOnly:
          DisplayHeadlinesOnly(false);
          break;
        case StoriesPanelViewOption.HeadlinesAndSummaries:
          DisplayHeadlinesAndSummaries();
          break;
        case StoriesPanelViewOption.SummaryUnderMouse:
          SummaryUnderMouse();
          break;
        case StoriesPanelViewOption.SummaryInTooltip:
          SummaryInTooltip();
          break;
      }
    }

    /// <summary>
    /// Shows only the headlines (and page names) of the selected list, optionally with the summary as tooltip.
    /// </summary>
    private void DisplayHeadlinesOnly(bool bWithToolTip)
    {
      // The option is saved on every call, so the next start reopens in this mode unless a later
      // method overwrites it.
      _StoriesPanelViewOption = StoriesPanelViewOption.HeadlinesOnly;
      // Each display method saves itself as the current option; the two summary modes run this one
      // and then replace the saved value.
      IsolatedStorageSettings.ApplicationSettings["_StoriesPanelViewOption"] = _StoriesPanelViewOption;

      // Only the list in the selected tab is changed; other lists are brought up to date when
      // their tab is selected.
      TabItem tabItem = StoryPaneTabControl.SelectedItem as TabItem;
      if (tabItem == null)
        return;

      ListboxEx listbox = tabItem.Content as ListboxEx;
      if (listbox == null)
      {
        System.Diagnostics.Debug.Assert(false);
        return;
      }

      foreach (ListBoxItem lbi in listbox.Items)
      {
        // Every item is given the headline-only background from the page's resources.
        lbi.Background = (Brush)Resources["HeadlineOnlyBrush"];
        SmoothNoozStory story = lbi.Tag as SmoothNoozStory;

        Grid grid = lbi.Content as Grid;
        if (grid == null)
          continue;

        foreach (FrameworkElement child in grid.Children)
        {
          // The exact-type test skips the marker image and story link, and every TextBlock left
          // has a string Tag.
          if (child.GetType() != typeof(TextBlock))
            continue;

          TextBlock tb = (TextBlock)child;
          // story is checked for null before its tooltip is built.
          if (tb.Tag.ToString() == "Headline" && story != null)
          {
            if (bWithToolTip)
            {
              // The tooltip is a 300-pixel-wide grid with the byline in row 0, shown only when the
              // preference is on and the byline is not empty, and the summary in row 1; a new one
              // is built on each redraw.
              Grid tipGrid = new Grid();
              tipGrid.Background = (Brush)Resources["SummaryTooltipBrush"];
              tipGrid.Width = 300;
              tipGrid.RowDefinitions.Add(new RowDefinition());
              tipGrid.RowDefinitions.Add(new RowDefinition());

              if ((App.Current as App)._preferences.StoryPane_ShowByline && story.Byline.Length > 0)
              {
                TextBlock tipByline = new TextBlock();
                tipByline.Tag = "Byline";
                tipByline.TextWrapping = TextWrapping.Wrap;
                tipByline.Text = story.Byline.TrimEnd(null);
                tipByline.FontStyle = FontStyles.Italic;
                tipByline.Margin = new Thickness(30, 0, 30, 0);
                Grid.SetRow(tipByline, 0);
                tipGrid.Children.Add(tipByline);
              }

              TextBlock tipSummary = new TextBlock();
              tipSummary.Margin = new Thickness(30, 0, 30, 0);
              tipSummary.TextWrapping = TextWrapping.Wrap;
              // The tooltip summary uses the same length and " ..." ending as the summary in the
              // item.
              tipSummary.Text = story.StoryText.Substring(0, story.StorySummaryLength).TrimEnd(null) + " ...";
              Grid.SetColumn(tipSummary, 0);
              Grid.SetRow(tipSummary, 1);
              tipGrid.Children.Add(tipSummary);

              // The tooltip is attached to the headline TextBlock and opens below it.
              ToolTipService.SetToolTip(tb, tipGrid);
              ToolTipService.SetPlacement(tb, PlacementMode.Bottom);
            }
            else
            {
              // Clearing the tooltip removes one left from the tooltip mode.
              ToolTipService.SetToolTip(tb, null);
            }
          }

          // In headlines-only layout the byline and summary are hidden and the page name stays
          // visible.
          if (tb.Tag.ToString() == "Byline")
            tb.Visibility = Visibility.Collapsed;
          if (tb.Tag.ToString() == "Summary")
            tb.Visibility = Visibility.Collapsed;
          if (tb.Tag.ToString() == "Page")
            tb.Visibility = Visibility.Visible;
        }
      }

      // Layout is updated first so ScrollIntoView uses the new item heights.
      listbox.UpdateLayout();
      // The selected item, if any, is scrolled back into view because the item heights change with
      // the layout.
      if (listbox.SelectedItem != null)
        listbox.ScrollIntoView(listbox.SelectedItem);
    }

    /// <summary>
    /// Shows headlines together with their summaries in the selected list.
    /// </summary>
    private void DisplayHeadlinesAndSummaries()
    {
      // Saved on every call, like the other view options.
      _StoriesPanelViewOption = StoriesPanelViewOption.HeadlinesAndSummaries;
      IsolatedStorageSettings.ApplicationSettings["_StoriesPanelViewOption"] = _StoriesPanelViewOption;

      TabItem tabItem = StoryPaneTabControl.SelectedItem as TabItem;
      if (tabItem == null)
        return;

      ListboxEx listbox = tabItem.Content as ListboxEx;
      if (listbox == null)
      {
        System.Diagnostics.Debug.Assert(false);
        return;
      }

      foreach (ListBoxItem lbi in listbox.Items)
      {
        // Items get the background used when summaries are shown.
        lbi.Background = (Brush)Resources["HeadlineAndSummaryBrush"];

        Grid grid = lbi.Content as Grid;
        if (grid == null)
          continue;

        foreach (FrameworkElement child in grid.Children)
        {
          if (child.GetType() != typeof(TextBlock))
            continue;

          TextBlock tb = (TextBlock)child;
          // Any tooltip left by SummaryInTooltip is removed, since the summary is now visible in
          // the item.
          if (tb.Tag.ToString() == "Headline")
            ToolTipService.SetToolTip(tb, null);
          else if (tb.Tag.ToString() == "Summary")
            tb.Visibility = Visibility.Visible;
          else if (tb.Tag.ToString() == "Page")
            tb.Visibility = Visibility.Visible;
          else if (tb.Tag.ToString() == "Byline")
          {
            // The byline is shown only when the preference is on and its text is not empty.
            if ((App.Current as App)._preferences.StoryPane_ShowByline && tb.Text.Length > 0)
              tb.Visibility = Visibility.Visible;
            else
              tb.Visibility = Visibility.Collapsed;
          }
        }
      }

      listbox.UpdateLayout();
      if (listbox.SelectedItem != null)
        listbox.ScrollIntoView(listbox.SelectedItem);
    }

    /// <summary>
    /// Lays the list out as headlines only, then records SummaryUnderMouse so the hover handlers
    /// expand the item under the mouse.
    /// </summary>
    private void SummaryUnderMouse()
    {
      DisplayHeadlinesOnly(false);
      _StoriesPanelViewOption = StoriesPanelViewOption.SummaryUnderMouse;
      IsolatedStorageSettings.ApplicationSettings["_StoriesPanelViewOption"] = _StoriesPanelViewOption;
    }

    /// <summary>
    /// Lays the list out as headlines only with summary tooltips, then records SummaryInTooltip as
    /// the saved option.
    /// </summary>
    private void SummaryInTooltip()
    {
      DisplayHeadlinesOnly(true);
      _StoriesPanelViewOption = StoriesPanelViewOption.SummaryInTooltip;
      IsolatedStorageSettings.ApplicationSettings["_StoriesPanelViewOption"] = _StoriesPanelViewOption;
    }

    /// <summary>
    /// Runs when the user or code picks a display mode; pin and focus are dropped even if the
    /// chosen mode is already current.
    /// </summary>
    private void StoryPaneDisplayModeCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        ComboBox cbox = sender as ComboBox;
        if (cbox == null)
          return;

        ComboBoxItem cbi = cbox.SelectedItem as ComboBoxItem;
        if (cbi == null)
          return;

        // Drop any pinning and focus before the lists are rebuilt
        _pinnedLbi = null;
        SetHeadlineFocusEffect(_lastFocusedLbi, false);
        RemoveStoryFocus(_lastFocusedLbi);
        _lastFocusedLbi = null;

        // The current tab's markers are reset before the tabs are rebuilt, so no pinned picture
        // stays on a list that is hidden.
        TabItem tabItem = StoryPaneTabControl.SelectedItem as TabItem;
        if (tabItem != null)
        {
          ListboxEx listbox = tabItem.Content as ListboxEx;
          if (listbox != null)
            IdleAllStoryButtonImages(listbox);
        }

        // The combo item's Name picks the mode; bForce is false, so choosing the current mode
        // again does not rebuild the tabs.
        if (cbi.Name == "StoriesByDeskCbi")
          SetStoryPaneDisplayMode(App.Preferences.StoryPaneDisplayMode.ByDesk, false);
        else if (cbi.Name == "StoriesBySectionCbi")
          SetStoryPaneDisplayMode(App.Preferences.StoryPaneDisplayMode.BySection, false);
        else if (cbi.Name == "ShowPageThumbsCbi")
          SetStoryPaneDisplayMode(App.Preferences.StoryPaneDisplayMode.PageThumbs, false);
        else
          System.Diagnostics.Debug.Assert(false, "Unknown ComboBox Item");
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    /// <summary>
    /// Also runs when InitializeStoriesPane selects the saved item, which applies and saves that
    /// view option.
    /// </summary>
    private void HeadlineStoryViewOptionCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        ComboBox cbox = sender as ComboBox;
        if (cbox == null)
          return;

        ComboBoxItem cbi = cbox.SelectedItem as ComboBoxItem;
        if (cbi == null)
          return;

        // Each branch calls a display method that both redraws the selected list and saves the
        // option.
        if (cbi.Name == "HeadlinesOnlyCbi")
          DisplayHeadlinesOnly(false);
        else if (cbi.Name == "HeadlinesAndSummaryCbi")
          DisplayHeadlinesAndSummaries();
        else if (cbi.Name == "SummaryUnderMouseCbi")
          SummaryUnderMouse();
        else if (cbi.Name == "SummaryInTooltipCbi")
          SummaryInTooltip();
        else
          System.Diagnostics.Debug.Assert(false, "Unknown ComboBox Item");
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    /// <summary>
    /// Scrolls the selected story list by one step per wheel event.
    /// </summary>
    private void ProcessStoryListMouseWheelEvent(int delta)
    {
      // Failures while scrolling are shown in an ErrorWindow.
      try
      {
        TabItem tabItem = StoryPaneTabControl.SelectedItem as TabItem;
        if (tabItem == null)
          return;

        ListboxEx listbox = tabItem.Content as ListboxEx;
        if (listbox == null)
        {
          System.Diagnostics.Debug.Assert(false);
          return;
        }

        // One step up or down is taken per wheel event, with the offset kept between 0 and the
        // bottom of the content.
        double offset = listbox.ScrollViewer.VerticalOffset;
        // For example, an offset of 3 moves to 2 on an upward event and stays at 0 when already
        // there; downward, with an extent of 20 and a viewport of 8, it stops at 12.
        if (delta > 0)
        {
          offset--;
          if (offset < 0)
            offset = 0;
          listbox.ScrollViewer.ScrollToVerticalOffset(offset);
        }
        else if (delta < 0)
        {
          // The lower bound is the extent minus the viewport, the offset at which the last content
          // reaches the bottom of the view.
          offset++;
          if (offset > listbox.ScrollViewer.ExtentHeight - listbox.ScrollViewer.ViewportHeight)
            offset = listbox.ScrollViewer.ExtentHeight - listbox.ScrollViewer.ViewportHeight;
          listbox.ScrollViewer.ScrollToVerticalOffset(offset);
        }
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    /// <summary>
    /// The delta is reduced to its sign, so one event scrolls one step however far the wheel
    /// turned; a zero delta scrolls nothing.
    /// </summary>
    private void OnStoryListMouseWheelEvent(object sender, AltMouseWheelEventArgs args)
    {
      int wheelDelta = 0;
      if (args.WheelDelta > 0)
        wheelDelta = 1;
      else if (args.WheelDelta < 0)
        wheelDelta = -1;

      ProcessStoryListMouseWheelEvent(wheelDelta);
    }

    /// <summary>
    /// Platform wheel events are passed on unchanged.
    /// </summary>
    private void StoriesListbox_MouseWheel(object sender, MouseWheelEventArgs e)
    {
      // The raw delta is passed on, and only its sign matters below.
      ProcessStoryListMouseWheelEvent(e.Delta);
    }

    /// <summary>
    /// Sets the marker's picture and its Tag together, so the state ProcessStoryMouseClick reads
    /// always matches what is shown; an unknown state becomes idle.
    /// </summary>
    private void SetStoryBtnImageFromLbi(ListBoxItem lbi, StoryBtnImageState state)
    {
      if (lbi == null)
        return;

      Grid grid = lbi.Content as Grid;
      if (grid == null)
        return;

      foreach (FrameworkElement child in grid.Children)
      {
        Image marker = child as Image;
        if (marker != null && Grid.GetColumn(marker) == 0)
        {
          switch (state)
          {
            case StoryBtnImageState.Idle:
              marker.Tag = StoryBtnImageState.Idle;
              marker.Source = new BitmapImage(new Uri(IdleStoryMarkerUri, UriKind.Relative));
              break;
            case StoryBtnImageState.Pinned:
              marker.Tag = StoryBtnImageState.Pinned;
              marker.Source = new BitmapImage(new Uri(PinnedStoryMarkerUri, UriKind.Relative));
              break;
            case StoryBtnImageState.MouseOverStoryNotPinned:
              marker.Tag = StoryBtnImageState.MouseOverStoryNotPinned;
              marker.Source = new BitmapImage(new Uri(MouseHoverNotPinnedStoryMarkerUri, UriKind.Relative));
              break;
            default:
              marker.Tag = StoryBtnImageState.Idle;
              marker.Source = new BitmapImage(new Uri(IdleStoryMarkerUri, UriKind.Relative));
              break;
          }
          break;
        }
      }
    }

    /// <summary>
    /// Expands the hovered item in SummaryUnderMouse mode and, while nothing is pinned, moves the
    /// focus to it.
    /// </summary>
    private void StoryItem_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        ListBoxItem lbi = sender as ListBoxItem;
        if (lbi == null)
          return;

        Grid grid = lbi.Content as Grid;
        if (grid != null)
        {
          // In SummaryUnderMouse mode the hovered item grows to show its byline and summary.
          if (_StoriesPanelViewOption == StoriesPanelViewOption.SummaryUnderMouse)
          {
            // The hovered item takes the summary background while it is expanded.
            lbi.Background = (Brush)Resources["HeadlineAndSummaryBrush"];
            foreach (FrameworkElement child in grid.Children)
            {
              if (child.GetType() != typeof(TextBlock))
                continue;

              TextBlock tb = (TextBlock)child;
              if (tb.Tag.ToString() == "Byline")
                tb.Visibility = (App.Current as App)._preferences.StoryPane_ShowByline && tb.Text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
              else if (tb.Tag.ToString() == "Summary")
                tb.Visibility = Visibility.Visible;
              else if (tb.Tag.ToString() == "Page")
                tb.Visibility = Visibility.Visible;
            }
          }
        }

        // While a story is pinned, hovering other items changes neither focus nor zoom.
        if (_pinnedLbi == null)
        {
          // The headline glows, the view zooms to the story if the ZoomOnHover preference is on,
          // the item is recorded as focused and its marker shows the hover picture.
          SetHeadlineFocusEffect(lbi, true);
          if ((App.Current as App)._preferences.StoryPane_MouseBehavior_ZoomOnHover)
            SelectedStoryChange(lbi);
          _lastFocusedLbi = lbi;
          SetStoryBtnImageFromLbi(lbi, StoryBtnImageState.MouseOverStoryNotPinned);
        }
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    /// <summary>
    /// Collapses the item again in SummaryUnderMouse mode and, while nothing is pinned, removes its
    /// focus.
    /// </summary>
    private void StoryItem_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        ListBoxItem lbi = sender as ListBoxItem;
        if (lbi == null)
          return;

        Grid grid = lbi.Content as Grid;
        if (grid != null)
        {
          if (_StoriesPanelViewOption == StoriesPanelViewOption.SummaryUnderMouse)
          {
            // Restores the headline-only background and hides the byline and summary shown on
            // hover.
            lbi.Background = (Brush)Resources["HeadlineOnlyBrush"];
            foreach (FrameworkElement child in grid.Children)
            {
              if (child.GetType() != typeof(TextBlock))
                continue;

              TextBlock tb = (TextBlock)child;
              if (tb.Tag.ToString() == "Byline")
                tb.Visibility = Visibility.Collapsed;
              else if (tb.Tag.ToString() == "Summary")
                tb.Visibility = Visibility.Collapsed;
              else if (tb.Tag.ToString() == "Page")
                tb.Visibility = Visibility.Visible;
            }
          }

          // While a story is pinned, leaving an item keeps the pinned focus and marker as they
          // are.
          if (_pinnedLbi == null)
          {
            // The focus is removed only when ZoomOnHover is on, matching the hover handler, which
            // calls SelectedStoryChange only then; the marker returns to idle.
            SetHeadlineFocusEffect(_lastFocusedLbi, false);
            if ((App.Current as App)._preferences.StoryPane_MouseBehavior_ZoomOnHover)
              RemoveStoryFocus(_lastFocusedLbi);
            _lastFocusedLbi = null;
            SetStoryBtnImageFromLbi(lbi, StoryBtnImageState.Idle);
          }
        }
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }
  }
}
