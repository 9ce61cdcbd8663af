using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Media.Effects;

using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Telririx.MouseWheel.Silverlight;
using Telririx.SmoothNooz.SmoothNoozWebServiceReference;

namespace Telririx.SmoothNooz
{
  public partial class NewsScape : Page
  {
    //
    // Construction: The Page Object
    //

    // The ctor
    public NewsScape()
    {
      if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
      {
        MessageBox.Show("NewsScape Constructor");
      }
      (App.Current as App).AddMilestoneLogLine("NewsScape Page Loading");

      // Required to initialize variables
      InitializeComponent();
      InitializeStoriesPane();            // See StoriesPanel.cs

      // Make sure we know to respond when something new is selected from the list of pubs
      //
      App._mainPage.OnPubSelectionChanged += new MainPage.PubSelectionChangedEventHandler(OnPubSelectionChanged);


      try
      {
        // Create a proxy object to the WCF service
        //
        SmoothNoozDataServiceClient proxy =
          new SmoothNoozDataServiceClient();
        // The configured endpoint name is kept so later clients can be built from the same binding
        // config with a corrected address.
        _endpointConfigName = proxy.Endpoint.Name;
        string meLocalwebServicesEndpoint = proxy.Endpoint.Address.Uri.AbsoluteUri;
        // Only the last path segment of the configured address is kept, including its leading
        // slash, so the service file name can be re-rooted under the directory the hosting page
        // was served from.
        string strDataService = meLocalwebServicesEndpoint.Substring(meLocalwebServicesEndpoint.LastIndexOf("/"));
        // The scheme and server of the hosting page replace those of the configured endpoint, so
        // the client calls back to whatever host served it.
        string strDocUri = System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.SafeUnescaped);
        string strAbsPath = System.Windows.Browser.HtmlPage.Document.DocumentUri.AbsolutePath;

        // Trim off the start page to get just the directory
        if (strAbsPath.LastIndexOf("/") > 0)
          strDocUri += strAbsPath.Substring(0, strAbsPath.LastIndexOf("/"));

        string meLocalwebServicesEndpointCorrected = strDocUri + strDataService;

        // Every later proxy is built from this address; if construction throws before this line,
        // it stays null and later calls use a null address.
        _epaddr = new EndpointAddress(meLocalwebServicesEndpointCorrected);

        // Call the method to start the WCF call to get the list of products
        GetLatestBatchGuidsAsync();

        // Set the source programmatically since we currently don't have a solution for "AbsoluteSource".
        SmoothNoozLogo.Source = new BitmapImage(new Uri("/misc/smoothnoozlogo.png", UriKind.Relative));
        TelririxLogo.Source = new BitmapImage(new Uri("/misc/TelririxLogo.png", UriKind.Relative));
      }
      catch (CommunicationException exception)
      {
        ChildWindow errorWin = new ErrorWindow(exception);
        errorWin.Show();
      }
      catch (Exception exception)
      {
        ChildWindow errorWin = new ErrorWindow(exception);
        errorWin.Show();
      }

    }


    //
    // Some Class Members
    //
    protected Dictionary<string, SmoothNoozPage> _dictSmoothNoozPages = new Dictionary<string, SmoothNoozPage>();
    /// <summary>
    /// Keyed by page ObjectId; this is the same instance cleared and refilled on each edition
    /// selection, so callers holding it see the new contents.
    /// </summary>
    public Dictionary<string, SmoothNoozPage> SmoothNoozPagesDictionary
    {
      get { return _dictSmoothNoozPages; }
    }

    /// <summary>
    /// Set to the first page in running-page order; UpdateButtons walks the NextPage chain starting
    /// here, so a null value leaves no current page.
    /// </summary>
    protected SmoothNoozPage _page1 = null;         // The first page of the collection, which we want to show initially
    protected SmoothNoozPage _pageBeingViewed = null;

    /// <summary>
    /// Pages in the order the service returned them, rebuilt on every edition selection.
    /// </summary>
    protected List<SmoothNoozPage> _orderedPages = new List<SmoothNoozPage>();
    public List<SmoothNoozPage> OrderedPages { get { return _orderedPages; } }

    //
    // Methods
    //

    protected bool _bMouseIsDown = false;
    /// <summary>
    /// Element-relative mouse position captured at button down; drag deltas are measured against
    /// it.
    /// </summary>
    protected Point _lastMousePoint = new Point(0, 0);
    /// <summary>
    /// Viewport origin at button down; a drag moves the origin relative to this value, not
    /// incrementally.
    /// </summary>
    protected Point _lastViewportOrigin = new Point(0, 0);

    protected ThumbLoader _thumbLoader = new ThumbLoader();             // A class to load the thumbnails


    //
    // Methods pertaining to the Stories (left-side) panel
    //
    // These methods are in StoriesPanel.cs




    //
    // Some constants
    //
    private const double _maxMsiViewportWidth = 2.0;
    /// <summary>
    /// Replaced once the metadata is parsed with a fifth of the average page width; until then
    /// zoom-in stops at 0.01.
    /// </summary>
    private double _minMsiViewportWidth = 0.01;
    private const int cxPdfIcon = 30;
    private const int cxPageThumbHeight = 256;

    /// <summary>
    /// Largest page extents in Deep Zoom units; they size thumbnails and the thumbnail panel, and
    /// stay 0 until metadata arrives.
    /// </summary>
    protected double _largestPageWidth;
    protected double _largestPageHeight;

    // The URIs for each page are taken from the path used to load the XAP, plus whatever the
    //  batchguid-specific path is.  We expect the Deep Zoom files in a subdirectory "GeneratedImages"

    protected string _sBaseUriDeepZoomRoot;     // like, http://ourserver/SmoothNooz1/ClientBin/source/{2dbb69a6-1ec6-4dc9-90bd-cb7ee23da482}
    protected string _sBaseUriGeneratedImages;  // like, http://ourserver/SmoothNooz1/ClientBin/source/{2dbb69a6-1ec6-4dc9-90bd-cb7ee23da482}/GeneratedImages


    private EndpointAddress _epaddr = null;
    private string _endpointConfigName = String.Empty;
    /// <summary>
    /// Returns null when construction fails, after showing an error; callers must check for null.
    /// </summary>
    internal SmoothNoozDataServiceClient MakeNewDataServiceClient()
    {
      SmoothNoozDataServiceClient proxyServiceClient = null;

      try
      {
        proxyServiceClient =
          new SmoothNoozDataServiceClient(_endpointConfigName, _epaddr);
      }
      catch(Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow("Error encountered creating Data Service Client", exc.Message);
        errorWin.Show();
      }

      return proxyServiceClient;
    }

    private void NewsScape_LayoutRoot_Loaded(object sender, RoutedEventArgs e)
    {
    }


    /// <summary>
    /// Start the call to get the list of all the available products that we can process for display
    /// Asynchronous call
    /// </summary>
    private SmoothNoozDataServiceClient _proxyServiceClient = null;
    /// <summary>
    /// Only one proxy field exists, so a later request started here or in SelectByGuidAsync
    /// replaces it and the completion handlers close whichever proxy is current.
    /// </summary>
    private void GetLatestBatchGuidsAsync()
    {
      (App.Current as App).AddMilestoneLogLine("Requesting Batch List");
      if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
      {
        MessageBox.Show("NewsScape GetLatestBatchGuidsAsync");
      }

      // Create a proxy object to the WCF service
      //  Then call the service async. with an event handler for the result.
      //
      _proxyServiceClient = new SmoothNoozDataServiceClient(_endpointConfigName, _epaddr);

      _proxyServiceClient.GetLatestBatchGuidsCompleted +=
        new EventHandler<GetLatestBatchGuidsCompletedEventArgs>(GetLatestBatchGuids_Completed);
      // Asks for at most 20 recent editions.
      _proxyServiceClient.GetLatestBatchGuidsAsync(20, true);             // The # of recent Publications
    }

    /// <summary>
    /// Handles when the data service responds with a list of Batch GUIDs
    ///  to add to the publications ready to be viewed,
    ///  the result of the original query async from the ctor
    /// </summary>
    private void GetLatestBatchGuids_Completed(object sender, GetLatestBatchGuidsCompletedEventArgs args)
    {
      (App.Current as App).AddMilestoneLogLine("Batch List Received");
      if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
        MessageBox.Show("NewsScape GetLatestBatchGuids_Completed");

      // This section is if WCF is in Async mode
      //
      if (_proxyServiceClient != null &&
        _proxyServiceClient.State == CommunicationState.Opened)
      {
        // The proxy is closed before the result is processed, so a throw in processing cannot
        // leave it open.
        _proxyServiceClient.CloseAsync();
      }

      // Processing the result requires independent handling for debugging purposes
      try
      {
        // An empty or null result leaves the edition list untouched and disabled.
        if (args.Result != null && args.Result.Count > 0)
        {
          if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
            MessageBox.Show(String.Format("Processing {0} Batch GUIDs", args.Result.Count));

          // Widest product name and date seen across all items, plus 10 for the 5+5 margins, so
          // every row can use the same column widths.
          double cxProductLine = 0.0;
          double cxDateLine = 0.0;

          ComboBox cbPublications = App._mainPage.PublicationListCBox;

          foreach (String str in args.Result)
          {

            ComboBoxItem cbItem = new ComboBoxItem();
            cbItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

            Grid gridItem = new Grid();
            gridItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

            ColumnDefinition cdefLeft = new ColumnDefinition();
            gridItem.ColumnDefinitions.Add(cdefLeft);
            ColumnDefinition cdefRight = new ColumnDefinition();
            gridItem.ColumnDefinitions.Add(cdefRight);
            RowDefinition rdef = new RowDefinition();
            gridItem.RowDefinitions.Add(rdef);

            BatchGuid bg = new BatchGuid(str);

            TextBlock productName = new TextBlock();
            productName.Margin = new Thickness(5, 0, 5, 0);
            productName.FontWeight = FontWeights.SemiBold;
            productName.Text = bg.ProductName;
            Grid.SetColumn(productName, 0);
            Grid.SetRow(productName, 0);

            TextBlock editionDate = new TextBlock();
            editionDate.Margin = new Thickness(5, 0, 5, 0);
            editionDate.FontWeight = FontWeights.Normal;
            editionDate.FontStyle = FontStyles.Italic;
            editionDate.Text = bg.PubDate.ToLongDateString();
            editionDate.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            Grid.SetColumn(editionDate, 1);
            Grid.SetRow(editionDate, 0);

            // ActualWidth is read before the TextBlock is measured, so this may be 0; the widths
            // are only as good as the layout state here.
            cxProductLine = Math.Max(cxProductLine, productName.ActualWidth + 10);
            cxDateLine = Math.Max(cxDateLine, editionDate.ActualWidth + 10);

            gridItem.Children.Add(productName);
            gridItem.Children.Add(editionDate);
            
            cbItem.Content = gridItem;

            cbItem.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 176, 196, 222));
            cbItem.BorderThickness = new Thickness(10);
            cbItem.Background = (Brush)Resources["EditionListBrush"];
            // The raw string is kept in Tag; OnPubSelectionChanged passes it back to the service
            // as the batch key.
            cbItem.Tag = str;

            if (cbPublications != null)
              cbPublications.Items.Add(cbItem);
          }     // For every string returned

          // After we've processed all the GUIDs, go through the items setting the "arrangement"
          //  of the columns consistently so we line up.
          //
          foreach (object obj in cbPublications.Items)
          {
            UIElement elm = obj as UIElement;
            if(elm != null)
            {
              ComboBoxItem cbi = obj as ComboBoxItem;
              if(cbi != null)
              {
                Grid grid = cbi.Content as Grid;
                if(grid != null)
                {
                  System.Diagnostics.Debug.Assert(grid.ColumnDefinitions.Count == 2);
                  if(grid.ColumnDefinitions.Count == 2)
                  {
                    // Both columns get the largest widths found above so product names and dates
                    // line up across every row.
                    grid.ColumnDefinitions[0].Width = new GridLength(cxProductLine);
                    grid.ColumnDefinitions[1].Width = new GridLength(cxDateLine);
                  }
                }     // if there is this "Grid" thing in the item
              }       // if the item is a ComboBoxItem
            }         // If the item is a UIElement
          }           // For each item in the CB

          if(cbPublications != null)
          {
            // Pick the first one in the list as the default selection
            //
            cbPublications.SelectedIndex = 0;
            cbPublications.IsEnabled = true;
            cbPublications.UpdateLayout();
            // The width is frozen after a layout pass so the box does not shrink when a shorter
            // entry is selected.
            cbPublications.MinWidth = cbPublications.ActualWidth;
          }
        }     // If the args.Result wasn't null
        else
        {
          if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
            MessageBox.Show(String.Format("No Batch GUIDs Returned"));
        }
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
        System.Diagnostics.Debug.Assert(false);
      }
    }

    /// <summary>
    /// Handles when the user selects a new menu selection indicating the 
    ///  Batch GUID to bring up.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPubSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // A selection change that only removes an item has nothing to load.
      if (e.AddedItems.Count == 0)
        return;

      ComboBoxItem selectedItem = e.AddedItems[0] as ComboBoxItem;
      if (selectedItem != null)
      {
        string strGuid = selectedItem.Tag as string;
        if (strGuid != null)
        {
          // Using the batchGUID we can now make the appropriate "get" for all the data
          SelectByGuidAsync(strGuid);
        }
      }
    }

    /// <summary>
    /// Async routine to request the data for a specific Batch GUID
    /// </summary>
    private void SelectByGuidAsync(string guid)
    {
      // Each selection builds a new proxy; a reply to an earlier one is dropped on arrival.
      if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
        MessageBox.Show("NewsScape SelectByGuidAsync");

      (App.Current as App).AddMilestoneLogLine("Requesting Data for Batch");

      // Create a proxy object to the WCF service
      _proxyServiceClient = new SmoothNoozDataServiceClient(_endpointConfigName, _epaddr);

      _proxyServiceClient.SelectBatchDataByGuidCompleted +=
        new EventHandler<SelectBatchDataByGuidCompletedEventArgs>(SelectBatchDataByGuid_Completed);
      _proxyServiceClient.SelectBatchDataByGuidAsync(guid, true);
    }

    /// <summary>
    /// CompletedEventHandler for the async call of SelectBatchByGuidAsync
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void SelectBatchDataByGuid_Completed(object sender, SelectBatchDataByGuidCompletedEventArgs args)
    {
      if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
        MessageBox.Show("NewsScape SelectBatchDataByGuid_Completed");

      // This section is if WCF is in Async mode
      SmoothNoozDataServiceClient proxyClient = sender as SmoothNoozDataServiceClient;
      if (proxyClient != null &&
          proxyClient.State == CommunicationState.Opened)
      {
        proxyClient.CloseAsync();
      }
      // A later selection has replaced the proxy: only its reply may rebuild the view.
      if (sender != _proxyServiceClient)
        return;

      (App.Current as App).AddMilestoneLogLine("Data for Batch Received");

      try
      {
        // A result with no Batch or no pages ends the handler before any of the current view state
        // is cleared.
        if (args.Result != null &&
            args.Result.Batch != null &&
            args.Result.Pages.Count > 0)
        {
          if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
            MessageBox.Show(String.Format("NewsScape {0} Pages retrieved", args.Result.Pages.Count));

          //
          // Display the image
          //
          string strServiceUri = System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.SafeUnescaped);
          string strPath = System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.Path, UriFormat.SafeUnescaped);

          // Strip off the last part, such as Index.html
          int nLastElement = strPath.LastIndexOf('/');
          if (nLastElement > 0)
          {
            // Remove old value
            strPath = strPath.Substring(0, nLastElement);

            // Add new shortened value
            strServiceUri = String.Format("{0}/{1}", strServiceUri, strPath);
          }

          // All Deep Zoom paths are built from the first page's BatchGuid, so every page in the
          // result must belong to one batch.
          SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage firstpage = args.Result.Pages[0];

          //
          // There are two paradigms depending on whether the DeepZoom source was located out in the virtual folder
          //  (same level as xaps) or within ClientBin (what had been initially implemented).  Eventually, the
          //  ClientBin option could/should be removed.
          //
          string strDeepZoomVirtualFolder = null;
          // When the host page passes DeepZoomSourceVirtualFolder, files are read from that folder
          // beside the XAP; otherwise they are read from ClientBin/source.
          if (App._mainPage.InitParams.ContainsKey("DeepZoomSourceVirtualFolder"))
          {
            strDeepZoomVirtualFolder = App._mainPage.InitParams["DeepZoomSourceVirtualFolder"];

            // If debugging startup, we'll want to know what virtual folder we're using
            if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
              MessageBox.Show(String.Format("Virtual Folder: {0}", strDeepZoomVirtualFolder));


            _sBaseUriGeneratedImages = String.Format(
              "{0}/{1}/{2}/GeneratedImages", strServiceUri, strDeepZoomVirtualFolder, firstpage.BatchGuid);

            _sBaseUriDeepZoomRoot = String.Format(
              "{0}/{1}/{2}", strServiceUri, strDeepZoomVirtualFolder, firstpage.BatchGuid);

            // Set the Source of the MSI Element to an absolute Uri of the metadata file
            string strXmlUri = _sBaseUriGeneratedImages + "/dzc_output.xml";      // e.g., "http://localhost/SmoothNooz1/ClientBin/source/fc441976-0b5c-48b8-a08b-9f6097280955/GeneratedImages/dzc_output.xml";
            // Setting Source starts the asynchronous open; DeepZoomImage_ImageOpenSucceeded
            // continues with the metadata download.
            this.msiScape.Source = new DeepZoomImageTileSource(new Uri(strXmlUri, UriKind.Absolute));

            // A blank PageHeaderFilename falls back to PageHeader.png in the shared PageHeaders
            // folder.
            Uri absuriPageHeader = new Uri(
              String.Format("{0}/{1}/PageHeaders/{2}.png", strServiceUri, strDeepZoomVirtualFolder,
                               String.IsNullOrWhiteSpace(args.Result.Batch.PageHeaderFilename) ? "PageHeader" : args.Result.Batch.PageHeaderFilename),
              UriKind.Absolute);
            App._mainPage.SetPageHeaderImage(absuriPageHeader);
          }
          else
          {
            if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
              MessageBox.Show(String.Format("Using ClientBin"));


            // The original version of this: assume DeepZoom files are out in ClienBin/source.  
            // This URI will need be be adjusted per the source.
            _sBaseUriGeneratedImages = String.Format(
              "{0}/ClientBin/source/{1}/GeneratedImages", strServiceUri, firstpage.BatchGuid);

            _sBaseUriDeepZoomRoot = String.Format(
              "{0}/ClientBin/source/{1}", strServiceUri, firstpage.BatchGuid);

            // Set the Source of the MSI Element to an absolute Uri of the metadata file
            string strXmlUri = _sBaseUriGeneratedImages + "/dzc_output.xml";      // e.g., "http://localhost/SmoothNooz1/ClientBin/source/fc441976-0b5c-48b8-a08b-9f6097280955/GeneratedImages/dzc_output.xml";
            this.msiScape.Source = new DeepZoomImageTileSource(new Uri(strXmlUri, UriKind.Absolute));

            Uri absuriPageHeader = new Uri(
              String.Format("{0}/ClientBin/source/PageHeaders/{1}.png", strServiceUri,
                               String.IsNullOrWhiteSpace(args.Result.Batch.PageHeaderFilename) ? "PageHeader" : args.Result.Batch.PageHeaderFilename),
              UriKind.Absolute);
            App._mainPage.SetPageHeaderImage(absuriPageHeader);
          }

          if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
            MessageBox.Show(String.Format("_sBaseUriGeneratedImages = {0}{1}_sBaseUriDeepZoomRoot = {2}",
              _sBaseUriGeneratedImages, Environment.NewLine, _sBaseUriDeepZoomRoot));

          (App.Current as App).AddMilestoneLogLine("Deep Zoom Source Requested");

        }               // If result looks good
        else
        {
          if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
            MessageBox.Show(String.Format("No returned result."));
          return;
        }
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow("Unable to reference Source Data", exc.Message);
        errorWin.Show();
      }

      // This block also runs after the first block has caught an exception, so the page lists are
      // rebuilt even when the Deep Zoom source could not be set.
      try
      {
        canvasMsiHighlights.Children.Clear();
        // The view is reset to the whole composition before the new pages arrive.
        msiScape.ViewportOrigin = new Point(0, 0);
        msiScape.ViewportWidth = 1;
        // Focus and pinning are dropped because the list items they point to are about to be
        // discarded.
        _lastFocusedLbi = null;
        _pinnedLbi = null;

        ClearStoriesPane();         // Get ready for this new batch; see ClearStoriesPane() in StoriesPanel.cs

        _dictSmoothNoozPages.Clear();
        _orderedPages.Clear();
        _page1 = null;
        _pageBeingViewed = null;

        // Section names in first-seen order; the order in which pages are shown by section comes
        // from this list, not from the dictionary.
        List<string> _sectionOrder = new List<string>();
        Dictionary<string, SectionPages> _pagesPerSection = new Dictionary<string,SectionPages>();

        // The largest Page Width is used to size the ThumbNail display of
        //  pages.  We get the data back in sorted Running Page Number order,
        //  so we have all the pages just compare to find out Width and Height.
        _largestPageWidth = 0;
        _largestPageHeight = 0;

        if (args.Result != null)
        {
          // Copy the properties from the args.Result result
          SmoothNoozPage curpage = null;
          foreach (SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage dbpage in args.Result.Pages)
          {
            // Transfer the important bits from the DB to the class used here
            //
            SmoothNoozPage pn = new SmoothNoozPage(dbpage);

            // Make the list doubly linked for "Previous" and "Next"
            pn.PrevPage = curpage;
            // Pages are chained in the order returned, so Prev and Next follow running page order.
            if (curpage != null)
              curpage.NextPage = pn;

            curpage = pn;     // Set up for next time thru the loop

            // Cache the Smooth Nooz Page by its ObjectId for easier lookup
            _dictSmoothNoozPages[pn.ObjectId] = pn;

            // The list is in RunningPage order, not section order, right out of the database
            // so put the item into an appropriate list (by section) that can be looked up by section name
            //  while preserving the ordering.
            _orderedPages.Add(pn);

            // Any page can be the representative page for e.g., the Batch's PageHeaderFileName
            if (_page1 == null)
              _page1 = pn;


            // Determine what the section name of this page is so we can put it in the appropriate
            //  section-specific list.  Create any new sections that are encountered, in the 
            //  order they are encountered.  This maintains any "SectionOrder" property from the
            //  Pagination process by "inheritance".
            SectionPages sp;
            // A page with a null SectionHeader throws here, which aborts the rest of the list
            // build.
            if (_pagesPerSection.TryGetValue(pn.SectionHeader, out sp))
            {
              sp.ListOfPages.Add(pn);
            }
            else
            {
              // Create a new section and set its name
              sp = new SectionPages();
              sp.ListOfPages.Add(pn);
              sp.SectionName = pn.SectionHeader;
              _sectionOrder.Add(sp.SectionName);
              _pagesPerSection[pn.SectionHeader] = sp;
            }

          }   // For each page returned, copy the important bits into our class

        }

        // Get the pages in order by section
        int _pageCount = 1;
        foreach (string strSectionName in _sectionOrder)
        {
          // Get the list for this section; we currently display the pages in order by
          //  SortOrder *within their section*.  (e.g., A1..An, B1..Bn, ...)
          //
          SectionPages curList = null;
          if (!_pagesPerSection.TryGetValue(strSectionName, out curList))
          {
            System.Diagnostics.Debug.Assert(false, "Unexpected missing section");
            continue;
          }

          // Stories are added section by section, in the order pages appear within each section.
          _pageCount = 1;
          foreach (SmoothNoozPage smPage in curList.ListOfPages)
          {
            // Iterate the stories (regions) on the page and add those to the ListBox UI for display
            //  in the left-hand pane.
            //
            foreach (var story in smPage.Stories)
            {
              AddStoryToStoriesPane(smPage, story);
            }
            _pageCount++;
          }     // For each page in the section
        }

        (App.Current as App).AddMilestoneLogLine("Story List Initialization Completed");
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow("Error occurred during source data initialization", exc.Message);
        errorWin.Show();
      }
    }

    /// <summary>
    /// Event handler for when the MSI Element reports it has successfully opened the
    ///  source ("xml") file, which gives all the URIs for all the page images.
    /// </summary>
    /// <param name="sender">The Multiscale Image Element</param>
    /// <param name="eArgs"></param>
    private void DeepZoomImage_ImageOpenSucceeded(object sender, RoutedEventArgs eArgs)
    {
      (App.Current as App).AddMilestoneLogLine("Deep Zoom Image Opened");

      if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionTraceStartup))
        MessageBox.Show(String.Format("Deep Zoom Image Opened."));

      // If is Safari on a Mac, then we can't do Mouse captures reliably, use the other class
      if ((App.Current as App).SubCode == App.SubCodes.MacSafari)
      {
        // On Mac Safari the wheel is read through MouseWheelSupport instead of the element's own
        // event.
        MouseWheelSupport _mws = new MouseWheelSupport(this.msiScape, null);
        _mws.MouseWheelMoved += new EventHandler<AltMouseWheelEventArgs>(DeepZoom_MouseWheelMoved);
      }

      // For the MSI, to help with "animations", we should apparently do this:
      this.msiScape.UseSprings = true;


      // Start download the metadata, which gives all the URIs for all individual pages so we can e.g., zoom to
      //  a story which is contained in a  particular page.
      //
      WebClient xmlClient = new WebClient();
      xmlClient.DownloadStringCompleted +=
        new DownloadStringCompletedEventHandler(xmlClient_DownloadMetadataXmlCompleted);

      // Download the one that says what the pages URIs are
      //
      string strMetadataXmlPath = _sBaseUriGeneratedImages + "/Metadata.xml";
      //
      // Trim off the leading slash mark (not sure why...?
      strMetadataXmlPath = strMetadataXmlPath.TrimStart(new char[] { '/' });

      // This file gives each page's position, size, z-order and its PDF and thumbnail paths.
      Uri uri = new Uri(strMetadataXmlPath, UriKind.Absolute);      // For original static file store: "http://localhost/SmoothNooz1/ClientBin/source/fc441976-0b5c-48b8-a08b-9f6097280955/GeneratedImages/Metadata.xml";

      (App.Current as App).AddMilestoneLogLine("Deep Zoom metadata.xml Requested");
      xmlClient.DownloadStringAsync(uri);

    }

    /// <summary>
    /// Called when the metadata.xml has been read from the server.
    /// Parses the metadata and updates the page and story structures.
    /// Ordering of pages: Top->bottom, RIGHT to left.
    /// </summary>
    /// <param name="sender">metadata.xml file</param>
    /// <param name="e"></param>
    private void xmlClient_DownloadMetadataXmlCompleted(object sender, DownloadStringCompletedEventArgs e)
    {
      (App.Current as App).AddMilestoneLogLine("Deep Zoom metadata.xml Received");

      // Any parse failure here skips the zoom, the thumbnail start and the display mode setup, and
      // shows one error.
      try
      {
        //
        // Extract image urls using LINQ to XML (for description of LINQ to XML, see http://bit.ly/e6fcGo)
        //
        XDocument document = XDocument.Parse(e.Result);
        XElement root = document.Element("Metadata");

        // The numbers are parsed in en-US format so decimal points do not depend on the user's
        // locale.
        CultureInfo cultureInfo = new CultureInfo("en-US");

        // The heights and y values below are divided by this, which turns them into the
        // width-based units the viewport uses.
        double _aspectRatio = double.Parse(root.Element("AspectRatio").Value, cultureInfo.NumberFormat);

        var images = root.Descendants().Where(elm => elm.Name == "Image");

        double accPageWidth = 0;       // Will be used to do average page width to help set msi.viewportwidth
        int cntSamplePages = 0;
        string strBatchGuid = System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.SafeUnescaped);

        foreach (XElement image in images)
        {
          // There should be a "Tag" sub-element which matches the Page Object Ids (corr. to the filenames)
          //
          string sTag = image.Element("Tag").Value;

          // Sanity check
          if (String.IsNullOrEmpty(sTag))
          {
            System.Diagnostics.Debug.Assert(false, "<image> element in metadata.xml has no 'Tag'");
            continue;
          }

          SmoothNoozPage page;
          // Images whose Tag does not match a loaded page are ignored.
          if (_dictSmoothNoozPages.TryGetValue(sTag, out page))
          {

            char[] slashes = { '/' };
            XElement el = image.Element("PdfRelPath");
            if (el != null)
              page.PdfUri = new Uri(String.Format("{0}/{1}", _sBaseUriDeepZoomRoot.Trim(slashes), el.Value), UriKind.Absolute);

            el = image.Element("ThumbnailRelPath");
            if (el != null)
              page.ThumbnailUri = new Uri(String.Format("{0}/{1}", _sBaseUriDeepZoomRoot.Trim(slashes), el.Value), UriKind.Absolute);

            // Extract page coordinate
            //
            double cx = double.Parse(image.Element("x").Value, cultureInfo.NumberFormat);
            // For example, with AspectRatio 0.5, y 0.2 becomes 0.4 in viewport units.
            double cy = double.Parse(image.Element("y").Value, cultureInfo.NumberFormat) / _aspectRatio;
            double cWidth = double.Parse(image.Element("Width").Value, cultureInfo.NumberFormat);
            double cHeight = double.Parse(image.Element("Height").Value, cultureInfo.NumberFormat) / _aspectRatio;

            // Add to the page
            page.DeepZoomRect = new Rect(cx, cy, cWidth, cHeight);
            // ZOrder is 1-based in the file; after making it 0-based it must be below the page
            // count, or a FormatException aborts the whole parse.
            page.DeepZoomZOrder = int.Parse(image.Element("ZOrder").Value, cultureInfo.NumberFormat) - 1;    // make 0-based

            // Terminology check: Zorder in database is 1-based, making it 0-based is natural for
            //  index into the arrays and aligns with the DZC_output.xml (Deep Zoom Composer) file
            System.Diagnostics.Debug.Assert(
              page.DeepZoomZOrder < _dictSmoothNoozPages.Count(),
              "Invalid ZOrder");
            if (!(page.DeepZoomZOrder < _dictSmoothNoozPages.Count()))
              throw new System.FormatException("Invalid ZOrder");

            page.IsMetadataInited = true;

            _largestPageWidth = Math.Max(_largestPageWidth, page.DeepZoomRect.Width);
            _largestPageHeight = Math.Max(_largestPageHeight, page.DeepZoomRect.Height);

            accPageWidth += cWidth;
            cntSamplePages++;
          }
        }         // For each image found within the metadata file

        // Averages only the pages that matched, so unmatched images do not skew the width.
        if (cntSamplePages > 0)
          accPageWidth /= cntSamplePages;

        // Sentinel over average page width to derive what generic effective zoom the min/max
        //  msi.viewportwidth should be set to.
        if (accPageWidth > 0)
          _minMsiViewportWidth = accPageWidth / 5.0;
        else
          _minMsiViewportWidth = 0.01;      

        // Zoom in on an appropriate object (checks list for null internally) or the first page
        //
        if (_lastFocusedLbi != null)
        {
          RemoveStoryFocus(_lastFocusedLbi);

          // Disable animations for an initial set
          this.msiScape.UseSprings = false;
          ZoomToPageScapeStory(_lastFocusedLbi);
          this.msiScape.UseSprings = true;
        }
        else
        {
          if (_page1 != null)
          {
            // Disable animations for an initial set
            this.msiScape.UseSprings = false;
            ZoomToPage(_page1, true);
            this.msiScape.UseSprings = true;

            UpdateButtons();
          }
        }

        // Can now select how the primary StoryPaneDisplayMode should be
        //
        App.Preferences.StoryPaneDisplayMode mode = (App.Current as App)._preferences.StoryPane_DisplayMode;
        // Forced, because the stored mode equals the current one and the tabs still have to be
        // built for the new batch.
        SetStoryPaneDisplayMode(mode, true);

        // Start loading thumbnail pages, scheduling the first N as initial pages in the thumb control
        //
        _thumbLoader.Init(this);

      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow("Error encountered processing metadata file", exc.Message);
        errorWin.Show();
      }
    }


    /// <summary>
    /// Not called from this class; it also shares the single proxy field with the other requests.
    /// </summary>
    private void SelectThumbsByGuidAsync(string guid)
    {
      (App.Current as App).AddMilestoneLogLine("Requesting Thumbnail Data");

      // Create a proxy object to the WCF service
      _proxyServiceClient = new SmoothNoozDataServiceClient(_endpointConfigName, _epaddr);

      _proxyServiceClient.SelectThumbsByGuidCompleted +=
        new EventHandler<SelectThumbsByGuidCompletedEventArgs>(SelectThumbsByGuid_Completed);
      _proxyServiceClient.SelectThumbsByGuidAsync(guid, null);                            // may want to not overload the pipe with the product of all pages at once
    }

    /// <summary>
    /// CompletedEventHandler for the async call of SelectThumbsByGuidAsync
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void SelectThumbsByGuid_Completed(object sender, SelectThumbsByGuidCompletedEventArgs args)
    {
      // This section is if WCF is in Async mode
      //
      if (_proxyServiceClient != null &&
        _proxyServiceClient.State == CommunicationState.Opened)
      {
        _proxyServiceClient.CloseAsync();
      }

      (App.Current as App).AddMilestoneLogLine("Data for Thumbnails Received");

      try
      {
        if (args.Result != null &&
          args.Result.Count > 0)
        {
          // Enumerate the thumbs that were returned, extract the stream into the right element
          //
          foreach (SmoothNooz.SmoothNoozWebServiceReference.DbThumbnail dbt in args.Result)
          {
            // Look up the smooth nooz page
            //
            SmoothNoozPage page;
            // Thumbnails for unknown ObjectIds are skipped, and a page is assumed to already have
            // a ThumbnailImg.
            if (_dictSmoothNoozPages.TryGetValue(dbt.ObjectId, out page))
            {
              System.IO.MemoryStream newmemorystream = new System.IO.MemoryStream(dbt.ImageData);

              // Hook up the thumb with the image
              //
              BitmapImage bmp = new BitmapImage();
              bmp.SetSource(newmemorystream);
              page.ThumbnailImg.Source = bmp;
            }
          }   // For every image that was returned
        }               // If result looks good
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow("Error encountered processing page thumbnails", exc.Message);
        errorWin.Show();
      }

      // With the load-time option set, the milestone log is shown once the thumbnails finish.
      if (0 != (App.GetAppOptions() & App.AppOptions.AppOptionLoadTimes))
        MessageBox.Show((App.Current as App).StartupMilestoneLog.ToString());
    }


    /// <summary>
    /// This function is the complement to ZoomToPageScapeStory,
    ///  except that it takes just a SmoothNoozPage object as a parameter "to zoom to".
    /// </summary>
    /// <param name="page"></param>
    private void ZoomToPage(SmoothNoozPage page, bool bFullWidth)
    {
      // Pages without parsed metadata have no Deep Zoom rect, so the call does nothing and
      // _pageBeingViewed is left as it was.
      if (page != null && page.IsMetadataInited)
      {
        // Get the rect of the page in MSI units
        double _x = page.DeepZoomRect.X;
        double _y = page.DeepZoomRect.Y;
        double _w = page.DeepZoomRect.Width;
        double _h = page.DeepZoomRect.Height;

        double _aspectRatio = msiScape.ActualWidth / msiScape.ActualHeight;

        double _viewport_width;
        // Full width fits the page width only; otherwise the whole page is fitted. For a 0.1 x 0.2
        // page in a 2:1 view, the width is 0.2 x 2 = 0.4.
        if (bFullWidth)
          _viewport_width = _w;
        else
        {
          if (_w / _h > _aspectRatio)
            _viewport_width = _w;
          else
            _viewport_width = _h * _aspectRatio;
        }

        if (_viewport_width < _minMsiViewportWidth)
          _viewport_width = _minMsiViewportWidth;

        // The origin is the page's top-left corner, so the page is aligned to the top left rather
        // than centred.
        this.msiScape.ViewportOrigin = new Point(_x, _y);
        this.msiScape.ViewportWidth = _viewport_width;

        // Set up our current mode
        _pageBeingViewed = page;
      }
    }

    private void DeepZoomImage_ImageOpenFailed(object sender, ExceptionRoutedEventArgs eArgs)
    {
      if (String.IsNullOrEmpty(eArgs.ErrorException.Message))
      {
        ChildWindow errorWin = new ErrorWindow("DeepZoom Image Open Failed", "Unable to open the DeepZoom Image package");
        errorWin.Show();
      }
      else
      {
        ChildWindow errorWin = new ErrorWindow("Source data failed to load", eArgs.ErrorException.Message);
        errorWin.Show();
      }
    }


    // Auxiliary method to "Unfocus" the story (e.g., remove a previous highlight)
    //  Added as a separate method because we need to multiplex across the
    //  several story item displays.
    //
    // Need the argument in case we want to search all the various lists for the item.
    private void RemoveStoryFocus(ListBoxItem lbi)
    {
      if (canvasMsiHighlights != null)
        canvasMsiHighlights.Children.Clear();
    }

    // Given a listbox corresponding to a story, zoom to it while
    //  leaving the focus story highlight focus.
    // Called from the story list (especially stories pane) Index_Changed events.
    private void ZoomToPageScapeStory(ListBoxItem lbi)
    {
      // A null item means nothing is focused, for example on the first metadata load or after a
      // resize.
      if (lbi == null)
        return;

      SmoothNoozStory story = lbi.Tag as SmoothNoozStory;

      try
      {
        if (PagesTabControl == null)
          return;

        if (story == null)
        {
          return;
        }

        SmoothNoozPage page;
        if (_dictSmoothNoozPages.TryGetValue(story.ParentPageObjectId, out page))
        {
          if (page.IsMetadataInited)
          {
            //
            // Zoom to the story in the context of the page
            //

            // Transform the coordinate to be in Deep Zoom space
            //
            double _x = page.DeepZoomRect.X + (story.BoundingRect.Left - page.SpatialBounds.Left) * page.DeepZoomRect.Width / page.SpatialBounds.Width;
            double _y = page.DeepZoomRect.Y + (story.BoundingRect.Top - page.SpatialBounds.Top) * page.DeepZoomRect.Height / page.SpatialBounds.Height;
            double _w = story.BoundingRect.Width / page.SpatialBounds.Width * page.DeepZoomRect.Width;
            double _h = story.BoundingRect.Height / page.SpatialBounds.Height * page.DeepZoomRect.Height;

            // Compute a viewport that covers the Story, expand it a little (1.1), and center it
            //  vertically and horizontally relative to the story

            // Determine what might be the zoom (MSI viewportwidth) to "zoom" to, based upon "my" aspect ratio (width/height)
            double _aspectRatio = msiScape.ActualWidth / msiScape.ActualHeight;
            // The viewport is fitted to whichever of the story's width or height binds at the
            // control's aspect ratio, but never below the minimum width.
            double _viewport_width = (_w / _h > _aspectRatio) ? _w : _h * _aspectRatio;
            if (_viewport_width < _minMsiViewportWidth)
              _viewport_width = _minMsiViewportWidth;

            // Now that we have a bounding box, scale up by some ratio to pad the image a little
            _viewport_width *= 1.1;
            _x += (_w - _viewport_width) / 2.0;
            double _h2 = _viewport_width / _aspectRatio;        // Scale the height to be proportional to the width, per the aspect ratio
            // The story is centred in both axes; _h2 is the viewport height in width-based units.
            _y += (_h - _h2) / 2.0;


            // Remove the focus rect
            canvasMsiHighlights.Children.Clear();
            // The highlight is dropped before the move; MotionFinished draws it again at the new
            // position.
            canvasMsiHighlights.UpdateLayout();         // Important, since changes in the animation will get map issues with the highlight

            this.msiScape.ViewportOrigin = new Point(_x, _y);

            this.msiScape.ViewportWidth = _viewport_width;
          }           // If metadata was parsed from the XML:xAPs

          
        }           // If we found a page that the story belongs to
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }


    /// <summary>
    /// When the deep zoom image reports an event (the path is through the MultiScaleImage,
    ///  not the underyling Canvas), this routine is called.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DeepZoom_MouseWheelMoved(object sender, AltMouseWheelEventArgs e)
    {
      // Convert the mouse wheel delta into an enumeration that is easier to handle
      int wheelDelta = 0;
      // Only the sign of the wheel delta is used, so every notch zooms by the same factor.
      if (e.WheelDelta > 0)
        wheelDelta = 1;
      else if (e.WheelDelta < 0)
        wheelDelta = -1;

      MultiScaleImage msi = (sender as MultiScaleImage);
      if (msi != null)
      {
        GeneralTransform xformMsiToLayoutRoot = LayoutRoot.TransformToVisual(msi);
        if (xformMsiToLayoutRoot != null)
        {
          Point ptScreen = e.MousePointOnXap;
          // On Mac Firefox the reported point is already usable and is not transformed.
          if ((App.Current as App).SubCode != App.SubCodes.MacFirefox)
            ptScreen = xformMsiToLayoutRoot.Transform(
              new Point(e.MousePointOnXap.X, e.MousePointOnXap.Y));

          ProcessDeepZoomMouseWheelEvent(wheelDelta, ptScreen);
        }
      }
    }

    /// <summary>
    /// Processes a MouseWheelEvent originating from the MSI.
    /// </summary>
    /// <param name="delta"></param>
    /// <param name="ptMouseRelMsi">In LayoutRoot (xaml) units, not relative to the element rendering. Note that firefox's "MouseEventArgs.GetPosition" approach did *not* work, so it is passed in here.</param>
    private void ProcessDeepZoomMouseWheelEvent(int delta, Point ptMouseRelMsi)
    {
      try
      {

        // If we scroll after a story has been pinned, get rid of the pinning
        //
        if (_pinnedLbi != null)
        {
          RemoveStoryFocus(_lastFocusedLbi);
          SetHeadlineFocusEffect(_pinnedLbi, false);
          _lastFocusedLbi = null;
          IdleAllStoryButtonImages(null);
        }

        // A factor of 1.0 is passed at the limits, so zoom-in stops once the width is at the
        // minimum and zoom-out stops at 2.0.
        float _zoomMultiplier = 1.0f;
        if (0 < delta)
        {
          // Mouse scroll (roll) *up*, whether or that's a "positive" WheelDelta is undocumented
          //
          // Make sure that we don't zoom past 0; make sure not to zoom more than level1
          if (msiScape.ViewportWidth > _minMsiViewportWidth)
            _zoomMultiplier = 1.10f;     // alters proportionally to current viewport width
        }
        else if (0 > delta)
        {
          // Mouse scroll down
          if (msiScape.ViewportWidth < _maxMsiViewportWidth)
            _zoomMultiplier = 0.90f;
        }

        //
        // Perform the calculations

        // Convert the mouse coordinate into MSI logical points
        //
        Point ptLogical = msiScape.ElementToLogicalPoint(ptMouseRelMsi);


        // Dump any previous highlighting rectangles; re-drawing occurs when the msi reports it has
        //  *finished* animation, so the upscale/downscale of the image may mess up the rect
        canvasMsiHighlights.Children.Clear();

        // Force the panels to layout right away; when the rounded rectangle had the shadow effects, making it wider
        //  was still resulting in the shadow being clipped.  The postulated reason is that when the Storyboard was
        //  complete, it was treated as done, and thus the layout did not apply the final update.
        canvasMsiHighlights.UpdateLayout();


        // Extract the current Viewport, convert the PSI's "MouseWheel" step amount into 
        //  a proper zoom calc.
        //

        msiScape.ZoomAboutLogicalPoint(_zoomMultiplier, ptLogical.X, ptLogical.Y);
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }



    /// <summary>
    /// The MouseWheel event usually only works when the mouse is over the Silverlight plugin.
    /// So we callback from the PageScape MSI to make this work so it is, *incorrectly*, being
    /// despatched from the MSI instead of the full PageScape.
    ///
    /// We basically zoom by 10% (because the renderer uses a 10% increment in its scroll transforms)
    /// per wheel click.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eArgs"></param>
    private void PageScape_MouseWheel(object sender, MouseWheelEventArgs eArgs)
    {
      try
      {

        // If we scroll after a story has been pinned, get rid of the pinning
        //
        if (_pinnedLbi != null)
        {
          RemoveStoryFocus(_lastFocusedLbi);
          SetHeadlineFocusEffect(_pinnedLbi, false);
          _lastFocusedLbi = null;
          IdleAllStoryButtonImages(null);
        }

        // Same rule as ProcessDeepZoomMouseWheelEvent: a 10% step each notch, and 1.0 at the
        // limits.
        float _zoomMultiplier = 1.0f;
        if (0 < eArgs.Delta)
        {
          // Mouse scroll (roll) *up*, whether or that's a "positive" WheelDelta is undocumented
          //
          // Make sure that we don't zoom past 0; make sure not to zoom more than level1
          if (msiScape.ViewportWidth > _minMsiViewportWidth)
            _zoomMultiplier = 1.10f;     // alters proportionally to current viewport width
        }
        else if (0 > eArgs.Delta)
        {
          // Mouse scroll down
          if (msiScape.ViewportWidth < _maxMsiViewportWidth)
            _zoomMultiplier = 0.90f;
        }

        //
        // Perform the calculations

        // Convert the mouse coordinate into MSI logical points
        //
        // Mouse position in MSI\PSI element coords
        Point theMousePt = eArgs.GetPosition(this.msiScape);
        Point ptLogical = msiScape.ElementToLogicalPoint(eArgs.GetPosition(this.msiScape));


        // Dump any previous highlighting rectangles; re-drawing occurs when the msi reports it has
        //  *finished* animation, so the upscale/downscale of the image may mess up the rect
        canvasMsiHighlights.Children.Clear();

        // Force the panels to layout right away; when the rounded rectangle had the shadow effects, making it wider
        //  was still resulting in the shadow being clipped.  The postulated reason is that when the Storyboard was
        //  complete, it was treated as done, and thus the layout did not apply the final update.
        canvasMsiHighlights.UpdateLayout();


        // Extract the current Viewport, convert the PSI's "MouseWheel" step amount into 
        //  a proper zoom calc.
        //

        msiScape.ZoomAboutLogicalPoint(_zoomMultiplier, ptLogical.X, ptLogical.Y);
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    /// <summary>
    /// Event handler for when the mouse is moved over the "PageScape" element, which includes
    ///  the MSI and the Canvas (highlight) elements.
    ///  
    /// When the workaround is being used where we're subscribing to the MouseWheel event
    /// despatched from the MSI (it does not fire if over the child Canvas), this callback in PageScape
    /// gets a *second* notice of mouse move events (the MSI despatches it first).  The 2nd delivery
    /// of the same event contains the position coordinate in substantially the MSI, *not* PageScape
    /// (Canvas) relative coordinates.  Thus it needs to be translated from App to MSI coords.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eArgs"></param>
    private void PageScape_MouseMove(object sender, MouseEventArgs eArgs)
    {
      try
      {
        // Mouse position in MSI\PSI element coords
        Point theMousePt = eArgs.GetPosition(this.msiScape);

        // There is a sequence of gets between the Mouse, MSI, and Canvases.
        //  All of Canvases are in relative to the msi coords; only the mouse position is relative to the MSI.
        //  Thus, this is the single place where the translation needs to be made.
        theMousePt = this.msiScape.ElementToLogicalPoint(eArgs.GetPosition(msiScape));

        // Save the MSI-relative MouseDown position so we can compute the delta for a drag of the object
        //
        if (_bMouseIsDown)
        {
          // Since the viewport drag is based upon a coordinate *outside* of the MSI (thus, in "relative coordinates"),
          //  we need to switch to the App-relative mouse points as follows
          //
          // Convert from our MSI-relative MouseDown LogicalPoint to a (mouse) RelativePoint
          //
          if (_pinnedLbi != null)
          {
            RemoveStoryFocus(_lastFocusedLbi);
            SetHeadlineFocusEffect(_pinnedLbi, false);
            _lastFocusedLbi = null;
            IdleAllStoryButtonImages(null);
          }


          // The stored point is converted with the current viewport rather than the one at button
          // down, so after each move the delta is measured in the current zoom's logical units.
          Point ptPlugin_lastMousePoint = this.msiScape.ElementToLogicalPoint(_lastMousePoint);

          Point p = this.msiScape.ElementToLogicalPoint(eArgs.GetPosition(this.msiScape));

          double dx = p.X - ptPlugin_lastMousePoint.X;
          double dy = p.Y - ptPlugin_lastMousePoint.Y;
          canvasMsiHighlights.Children.Clear();
          canvasMsiHighlights.UpdateLayout();

          // (If the ViewportOrigin is outside the scope of elements it will be forced to scroll in)
          Point ptNewOrigin = new Point(_lastViewportOrigin.X - dx, _lastViewportOrigin.Y - dy);
          this.msiScape.ViewportOrigin = ptNewOrigin;
        }
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    private void PageScape_MouseLeftButtonDown(object sender, MouseButtonEventArgs eArgs)
    {
      try
      {
        _bMouseIsDown = true;
        // The start point is kept in element coordinates; each move converts it again.
        _lastMousePoint = eArgs.GetPosition(this.msiScape);


        // Convert again to the MSI-relative values; the app-relative mouse point values are useless when
        //  dragging in/out of the MSI.
        Point ptPlugin_lastMousePoint = this.msiScape.ElementToLogicalPoint(_lastMousePoint);

        _lastViewportOrigin = this.msiScape.ViewportOrigin;
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    private void PageScape_MouseLeftButtonUp(object sender, MouseButtonEventArgs eArgs)
    {
      _bMouseIsDown = false;
    }

    /// <summary>
    /// Leaving the area ends the drag, because a release outside it is never seen here.
    /// </summary>
    private void PageScape_MouseLeave(object sender, MouseEventArgs eArgs)
    {
      _bMouseIsDown = false;
    }

    /// <summary>
    /// Should only be called when the highlighted (last) story should change
    /// e.g., when mouse enters/leaves the story area, or the selection changes in the figuration list (left side panel)
    /// </summary>
    /// <param name="lbiNewSelection"></param>
    private void SelectedStoryChange(ListBoxItem lbiNewSelection)
    {
      // Zooming to the story only happens while the PageScape tab is shown; otherwise the focus is
      // just recorded for later.
      if (PagesTabControl.SelectedIndex == (int)TabControlIndices.PageScape)
      {
        _lastFocusedLbi = lbiNewSelection;
        ZoomToPageScapeStory(lbiNewSelection);
      }
      else
      {
        RemoveStoryFocus(lbiNewSelection);
        _lastFocusedLbi = lbiNewSelection;
      }
    }

    private void MsiGrid_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // If we don't do this, then the story highlighting would remain in the old context (or without any context)
      //  when the MSI region is resized, e.g., when the window is resized
      try
      {
        RemoveStoryFocus(_lastFocusedLbi);

        // Disable animations for an initial set
        this.msiScape.UseSprings = false;
        // Refits the focused story to the new size; a null focus is ignored.
        ZoomToPageScapeStory(_lastFocusedLbi);
        this.msiScape.UseSprings = true;
      }
      catch(Exception exc)
      {
        // Resize failures are swallowed, so no error window appears while resizing.
        exc.ToString();         // Ignorable
        System.Diagnostics.Debug.Assert(false);
      }
    }

    /// <summary>
    /// Callback from the MSI when the animation performed from deepzoom:ZoomAbout or ViewportWidth changes
    /// is *done*.  We need to reset the coordinate used to "ZoomAboutLogicalPoint", which takes the 
    /// PSI (Logical coordinate) centroid coordinate, e.g,. PSI x,y where Width,Height are usually just [0,1]
    /// for ZoomAbout() is then called with a *scale factor* so it knows where to zoom about.
    /// </summary>
    private void DeepZoomImage_MotionFinished(object sender, RoutedEventArgs e)
    {
      SmoothNoozPage page;
      SmoothNoozStory story;
      try
      {

        // If the Story on which to highlight is set, set it again
        if (_lastFocusedLbi == null)
          return;

        // Get frame of reference(s)
        story = _lastFocusedLbi.Tag as SmoothNoozStory;
        if (story != null && _dictSmoothNoozPages.TryGetValue(story.ParentPageObjectId, out page))
        {
          if (page.IsMetadataInited)
          {
            //
            // Set up the drawing surface to just consume all the remaining space.
            //  Extract the MSI element info so we can dig out its current region
            double _aspectRatio = msiScape.ActualWidth / msiScape.ActualHeight;
            double _x = msiScape.ViewportOrigin.X;
            double _y = msiScape.ViewportOrigin.Y;
            double _w = msiScape.ViewportWidth;

            if (canvasMsiHighlights != null)
            {
              //
              // Draw the boundary of the story exactly, surrounded by a border which covers
              //  the rest of the surrounding area (via PathGeometry/Path),
              this.canvasMsiHighlights.Children.Clear();
              this.canvasMsiHighlights.Opacity = 0.5;

              var pg = new System.Windows.Media.PathGeometry();
              // EvenOdd turns the story contour, added to the same figure as the frame, into a
              // hole, so everything except the story is dimmed.
              pg.FillRule = System.Windows.Media.FillRule.EvenOdd;
              var pf = new System.Windows.Media.PathFigure();
              pf.IsClosed = true;
              pg.Figures.Add(pf);

              // Create the outer boundary clockwise around LayoutRoot units, starting UL,UR,LR,LL
              // Outline the whole layout root, clockwise
              pf.StartPoint = new Point(0, 0);
              var l0 = new System.Windows.Media.LineSegment();
              l0.Point = new Point(this.msiScape.ActualWidth, 0);
              pf.Segments.Add(l0);
              l0 = new System.Windows.Media.LineSegment();
              l0.Point = new Point(this.msiScape.ActualWidth, this.msiScape.ActualHeight);
              pf.Segments.Add(l0);
              l0 = new System.Windows.Media.LineSegment();
              l0.Point = new Point(0, this.msiScape.ActualHeight);       // LL
              pf.Segments.Add(l0);
              l0 = new System.Windows.Media.LineSegment();
              l0.Point = new Point(0, 0);                                // UL
              pf.Segments.Add(l0);

              //
              // Create the highlight around the story proper.
              //  Using a polygon because it allows us to exactly match, since the only representation
              //  we have now is a polyline of the contour coordinates.
              //
              Polygon poly = new Polygon();

              // The center point of the layoutroot elements; used to determine inward/outward displacement of points
              //  so each of them is "out past the boundary" of the story contour a bit.
              Point ltroot_center_pt = new Point(this.msiScape.ActualWidth / 2.0, this.msiScape.ActualHeight / 2.0);

              // Set the "hole" in the LayoutRoot elements, drawn counter-clockwise from UL (approx)
              foreach (Point mainpt in story.SpatialContour)
              {
                // Convert each spatial coordinate to deep zoom units
                Point dz_pt = new Point();
                dz_pt.X = mainpt.X * page.DeepZoomRect.Width / page.SpatialBounds.Width;
                dz_pt.Y = mainpt.Y * page.DeepZoomRect.Height / page.SpatialBounds.Height;

                // Adding the page-specific offset makes the point relative to the underlying DeepZoom (MSI) element
                Point temp = new Point();
                temp.X = (dz_pt.X - _x + page.DeepZoomRect.X) * this.msiScape.ActualWidth / _w;
                // For example, with viewport width 0.5 on an 800 x 400 control, one unit is 1600
                // pixels across and down, since ActualHeight / _w * aspect equals ActualWidth /
                // _w.
                temp.Y = (dz_pt.Y - _y + page.DeepZoomRect.Y) * this.msiScape.ActualHeight / _w * _aspectRatio;  // Convert archaic units into real (square) units on plugin

                // Draw all aberrant points a bit "out" in a direction away from the center
                temp.X = (temp.X > ltroot_center_pt.X) ? temp.X + 10 : temp.X - 10;
                temp.Y = (temp.Y > ltroot_center_pt.Y) ? temp.Y + 10 : temp.Y - 10;

                // Constrain the point within the bounds of our layout rect to avoid the graphics zoom problem
                temp.X = Math.Max(0, temp.X);
                temp.Y = Math.Max(0, temp.Y);
                temp.X = Math.Min(this.msiScape.ActualWidth, temp.X);
                temp.Y = Math.Min(this.msiScape.ActualHeight, temp.Y);

                // Add to the surrounding "outline" of the LayoutRoot elements (they are drawn counter-clockwise
                //  as a "hole")
                LineSegment ls = new LineSegment();
                ls.Point = temp;
                pf.Segments.Add(ls);

                // Also add to the polygon element to be placed over the top
                poly.Points.Add(temp);
              }     // For every section on the story


              // Draw it (drop any previous, for efficiency)
              Path path = new Path();
              path.Fill = new System.Windows.Media.RadialGradientBrush(
                Colors.White,
                Colors.Gray
                );

              path.Data = pg;

              poly.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 128, 0, 0));
              poly.StrokeThickness = 2;

              // Now draw the composite items
              this.canvasMsiHighlights.Children.Add(path);
              this.canvasMsiHighlights.Children.Add(poly);
            }   // if the canvas was there
          }     // if that page had metadata info
        }     // if we found the parent page + story   
      }
      catch (Exception exc)
      {
        ChildWindow errorWin = new ErrorWindow(exc);
        errorWin.Show();
      }
    }

    private void PrevPage_Button_Click(object sender, RoutedEventArgs e)
    {
      // At the first or last page the click does nothing.
      if (msiScape == null || _pageBeingViewed == null || _pageBeingViewed.PrevPage == null)
        return;

      if (_lastFocusedLbi != null)
        RemoveStoryFocus(_lastFocusedLbi);
      _lastFocusedLbi = null;
      // Might not be pinned
      SetHeadlineFocusEffect(_pinnedLbi, false);
      IdleAllStoryButtonImages(null);

      // UpdateButtons runs again from ViewportChanged and may pick a different nearest page.
      ZoomToPage(_pageBeingViewed.PrevPage, true);

    }

    private void NextPage_Button_Click(object sender, RoutedEventArgs e)
    {
      if (msiScape == null || _pageBeingViewed == null || _pageBeingViewed.NextPage == null)
        return;

      if (_lastFocusedLbi != null)
        RemoveStoryFocus(_lastFocusedLbi);
      _lastFocusedLbi = null;
      SetHeadlineFocusEffect(_pinnedLbi, false);
      IdleAllStoryButtonImages(null);
      ZoomToPage(_pageBeingViewed.NextPage, true);

    }

    private void ZoomAllOut_Button_Click(object sender, RoutedEventArgs e)
    {
      if (msiScape == null)
        return;

      if (_lastFocusedLbi != null)
        RemoveStoryFocus(_lastFocusedLbi);
      _lastFocusedLbi = null;
      SetHeadlineFocusEffect(_pinnedLbi, false);
      IdleAllStoryButtonImages(null);

      msiScape.ViewportOrigin = new Point(0.0, 0.0);
      // A width of 1 shows the whole composition width from the origin.
      msiScape.ViewportWidth = 1.0;
      canvasMsiHighlights.Children.Clear();
    }

    private void ZoomIn_Button_Click(object sender, RoutedEventArgs e)
    {
      if (msiScape == null)
        return;

      if (_lastFocusedLbi != null)
        RemoveStoryFocus(_lastFocusedLbi);
      _lastFocusedLbi = null;
      SetHeadlineFocusEffect(_pinnedLbi, false);
      IdleAllStoryButtonImages(null);

      double _aspectRatio = msiScape.ActualWidth / msiScape.ActualHeight;
      double _cx = msiScape.ViewportOrigin.X + msiScape.ViewportWidth / 2.0;
      // The centre uses the viewport height, which is the width divided by the aspect ratio.
      double _cy = msiScape.ViewportOrigin.Y + (msiScape.ViewportWidth / _aspectRatio) / 2.0;
      // 1.5 zooms in, and 0.667 below roughly undoes it; neither button checks the min or max
      // width.
      msiScape.ZoomAboutLogicalPoint(1.5, _cx, _cy);
    }

    private void ZoomOut_Button_Click(object sender, RoutedEventArgs e)
    {
      if (msiScape == null)
        return;

      if (_lastFocusedLbi != null)
        RemoveStoryFocus(_lastFocusedLbi);
      _lastFocusedLbi = null;
      SetHeadlineFocusEffect(_pinnedLbi, false);
      IdleAllStoryButtonImages(null);

      double _aspectRatio = msiScape.ActualWidth / msiScape.ActualHeight;
      double _cx = msiScape.ViewportOrigin.X + msiScape.ViewportWidth / 2.0;
      double _cy = msiScape.ViewportOrigin.Y + (msiScape.ViewportWidth / _aspectRatio) / 2.0;
      msiScape.ZoomAboutLogicalPoint(0.667, _cx, _cy);
    }
    /// <summary>
    /// Update the UI ("franchise them") for "Prev" and "Next" buttons depending upon what
    ///  pages we are now seeing and what the next/prev pages exist.
    /// Note that us determining we are currently on a page is independent of any event notices
    ///  from the MSI.  And changes in what we are viewing does not depend upon where we "zoom"
    ///  from.
    /// </summary>
    private void UpdateButtons()
    {
      if (msiScape == null)
        return;

      //
      // Base: Our status on the MSI
      if (msiScape.ViewportWidth >= _maxMsiViewportWidth)
      {
        if(ZoomOutBtn.IsEnabled)
          ZoomOutBtnImage.Source = new BitmapImage(new Uri("/misc/ZoomOut_disabled.png", UriKind.Relative));
        ZoomOutBtn.IsEnabled = false;
      }
      else
      {
        if(ZoomOutBtn.IsEnabled == false)
          ZoomOutBtnImage.Source = new BitmapImage(new Uri("/misc/ZoomOut.png", UriKind.Relative));

        ZoomOutBtn.IsEnabled = true;
      }

      if (msiScape.ViewportWidth <= _minMsiViewportWidth)
      {
        if (ZoomInBtn.IsEnabled)
          ZoomInBtnImage.Source = new BitmapImage(new Uri("/misc/ZoomIn_disabled.png", UriKind.Relative));

        ZoomInBtn.IsEnabled = false;
      }
      else
      {
        if (ZoomInBtn.IsEnabled == false)
          ZoomInBtnImage.Source = new BitmapImage(new Uri("/misc/ZoomIn.png", UriKind.Relative));

        ZoomInBtn.IsEnabled = true;
      }


      //
      // * Make sure the current navigation level is correct and indepent of the MSI state *
      //  Note particularly that zooming close to an mid-level of zoom or to near a story that 
      //  it is not part of might alter the (direction-specific, which is bad) semantic of Next/Prev buttons.

      // Depending upon the current ViewportOrigin, decide what our "current page" is so that we know
      //  whether Next/PrevPage buttons are valid or not.
      // Reset the last page viewed even if we can't do it properly, as a service to our, um, "callers"..
      _pageBeingViewed = null;

      // For now do a pure brute force (we won't have that many pages total to look at)
      double _distanceToPageCenter = 100.0;       // Something huge

      // The aspect ratio tells us how big our virtual window is; it is naturally going to be in
      //  a different ratio than the underlying streams themselves ("natural image shape"),
      //  e.g., the aspect ratio of MSI/LayoutRoot (that==application area) or the window itself.
      double _aspectRatio = msiScape.ActualWidth / msiScape.ActualHeight;
      Point mywindow_center_pt =
        new Point(
          msiScape.ViewportOrigin.X + msiScape.ViewportWidth / 2.0,
          msiScape.ViewportOrigin.Y + (msiScape.ViewportWidth / _aspectRatio) / 2.0);

      // Always true here, since the field was just cleared.
      if (_pageBeingViewed == null)
      {
        StringBuilder sb = new StringBuilder();

        for (SmoothNoozPage curPage = _page1; curPage != null; curPage = curPage.NextPage)
        {
          // DeepZoomRect is the absolute DZC virtual window that it actually holds for this page
          double _page_center_x = curPage.DeepZoomRect.Left + curPage.DeepZoomRect.Width / 2.0;
          double _page_center_y = curPage.DeepZoomRect.Top + curPage.DeepZoomRect.Height / 2.0;

          // Squared distances are compared, so no square root is needed.
          double _distToPage =
            (_page_center_x - mywindow_center_pt.X) * (_page_center_x - mywindow_center_pt.X) +
            (_page_center_y - mywindow_center_pt.Y) * (_page_center_y - mywindow_center_pt.Y);


          if (_distToPage < _distanceToPageCenter)
          {
            _distanceToPageCenter = _distToPage;
            _pageBeingViewed = curPage;
          }
        }
      }


      // Handle if we can't determine currentl page (should be hard to do unless the page is broken or no pages exist)
      if (_pageBeingViewed != null)
      {
        // Can we go [Prev|Next] or not; 
        //
        if (_pageBeingViewed.PrevPage != null)
        {
          if (PrevPageBtn.IsEnabled == false)
          {
            PrevPageBtn.IsEnabled = true;
            PrevPageBtnImage.Source = new BitmapImage(new Uri("/misc/PrevPage.png", UriKind.Relative));
          }
        }
        else
        {
          if (PrevPageBtn.IsEnabled == true)
          {
            PrevPageBtn.IsEnabled = false;
            PrevPageBtnImage.Source = new BitmapImage(new Uri("/misc/PrevPage_disabled.png", UriKind.Relative));
          }
        }

        if (_pageBeingViewed.NextPage != null)
        {
          if (NextPageBtn.IsEnabled == false)
          {
            NextPageBtn.IsEnabled = true;
            NextPageBtnImage.Source = new BitmapImage(new Uri("/misc/NextPage.png", UriKind.Relative));
          }
        }
        else
        {
          if (NextPageBtn.IsEnabled == true)
          {
            NextPageBtn.IsEnabled = false;
            NextPageBtnImage.Source = new BitmapImage(new Uri("/misc/NextPage_disabled.png", UriKind.Relative));
          }
        }
      }
    }

    /// <summary>
    /// The DeepZoomImage element has reported that the Viewport has been updated.
    /// We use this as a callback mechanism to "franchise them" - de/activate the toolbar buttons.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DeepZoomImage_ViewportChanged(object sender, RoutedEventArgs e)
    {
      UpdateButtons();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
      // Preferences changed on another page are re-applied when returning here.
      if ((App.Current as App)._preferences.Changed)
        ApplyStoriesPrefs();
    }

    /// <summary>
    /// Story item marker images.
    /// Item1: General item labled idle.
    /// Item2: Story is currently pinned.
    /// Item3: Story is not pinned, but get's focus via mouse hover.
    /// </summary>
    private static string IdleStoryMarkerUri = @"/misc/circle_gray.png";
    private static string PinnedStoryMarkerUri = @"/misc/Lock_icon.png";
    private static string MouseHoverNotPinnedStoryMarkerUri = @"/misc/Star.png";
    protected enum StoryBtnImageState
    {
      Idle,
      Pinned,
      MouseOverStoryNotPinned
    };

    private enum TabControlIndices
    {
      PageScape,
      PageGrid
    };

    #region Class Definitions

    // Contains Metadata about one story: its headline and coordinates
    //
    public class SmoothNoozStory
    {
      public SmoothNoozStory()
      {
        SpatialContour = null;
      }
      public SmoothNoozStory(SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBStory from)
      {
        this.ItemId = from.ItemId;
        this.BatchGuid = from.BatchGuid;
        this.ObjectId = from.ObjectId;
        this.Byline = from.Byline;
        this.Headline = from.Headline;
        this.StoryText = from.StoryText;
        this.StorySummaryLength = from.StorySummaryLength;
        this.FirstPage = from.FirstPage;
        this.ParentPageObjectId = from.ParentPageObjectId;

        // Traditional contour processing
        char[] delimiters = { ',' };
        // The contour is a flat list x1,y1,x2,y2,...; empty entries, such as from a trailing
        // comma, are skipped.
        string[] straStringCoords = from.SpatialContour.Split(delimiters, StringSplitOptions.None);

        Rect r = new Rect();        // Bounding box
        bool bnew = true;

        List<Point> allPts = new List<Point>();
        int i = 0;
        while (true)
        {
          // Skip empty strings; test data seems to have an extraneous comma at the end.
          while (straStringCoords.Length > i && String.IsNullOrEmpty(straStringCoords[i]))
          {
            i++;
          }

          // Stop if we can't peek at least one point ahead
          if (straStringCoords.Length <= i + 1)
            break;


          // Extend a bounding box around the points for each such contour
          int x, y;
          // A non-integer value ends parsing; the points read before it are kept.
          if (int.TryParse(straStringCoords[i], out x) &&
            int.TryParse(straStringCoords[i + 1], out y))
          {
            Point p = new Point(x, y);
            allPts.Add(p);

            // The first point starts the rect; Rect.Union then grows it. With no points
            // BoundingRect is an empty Rect.
            if (bnew)
            {
              r = new Rect(p.X, p.Y, 0.0, 0.0);
              bnew = false;
            }
            else
            {
              r.Union(p);
            }
          }
          else
          {
            // Corruption? We should never get bad strings, they are validated at page parsing time
            break;
          }

          // Move onto the next pair
          i += 2;
        }

        // Contour-based BoundingRect (originally used for just getting the Headline on the thumbnails);
        //  this was a rectangle that is mapped to a logical point; retaining it for posterity.
        this.BoundingRect = r;

        // Keep the coordinate version, which is a bit more "exact" but difficult to work with in some ways
        //
        // Add the contour points into the structure; stop if we encounter anything bizarre
        //
        this.SpatialContour = allPts.ToArray();
      }

      // Create a "generic" point (e.g., placeholder for Headline on thumbnails)
      public Point SpatialTopLeft()
      {
        // Returns the topmost point, taking the leftmost on ties; an empty contour returns
        // (MaxValue, MaxValue), which sorts such stories last.
        Point ptmin = new Point(double.MaxValue, double.MaxValue);
        foreach (Point p in SpatialContour)
        {
          if (p.Y < ptmin.Y)
            ptmin = p;
          else if (p.Y == ptmin.Y)
          {
            if (p.X < ptmin.X)
              ptmin = p;
          }
        }     // For each story

        return ptmin;
      }

      public int ItemId { get; set; }
      public string BatchGuid { get; set; }
      public string ObjectId { get; set; }
      public string Byline { get; set; }
      public string Headline { get; set; }
      public string StoryText { get; set; }
      public int StorySummaryLength { get; set; }
      public string FirstPage { get; set; }
      public Point[] SpatialContour { get; set; }
      public Rect BoundingRect { get; set; }
      public string ParentPageObjectId { get; set; }

    }

    // The existence of the SmoothNooz page; mirrors the "Page" object in the Smooth Nooz
    //  dataset.  New fields that aren't supported in the database ("AspectRatio")
    //  can be added here.
    // Keeping all the data in our own types will protect us somewhat from renames or
    //  needed export restructuring.
    //
    // Note: ServiceReference is the autogenerated service reference to the
    //  dataservice; the members are sometimes used directly.
    //

    public class SmoothNoozPage
    {
      public SmoothNoozPage()
      {
        Stories = new List<SmoothNoozStory>();
        SpatialBounds = new Rect();
        IsMetadataInited = false;
        PrevPage = null;
        NextPage = null;
        PdfUri = null;
        ThumbnailUri = null;
      }
      public SmoothNoozPage(SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage from)
      {
        Stories = new List<SmoothNoozStory>();
        SpatialBounds = new Rect();
        IsMetadataInited = false;
        PrevPage = null;
        NextPage = null;

        // PdfUri and ThumbnailUri are left null here; the metadata handler sets them when the file
        // lists them.
        InitFromDBPage(from);
      }

      /// <summary>
      /// Orders stories top to bottom, then left to right, by their top-left contour point.
      /// </summary>
      private static int CompareTopLeftStories(SmoothNoozStory story1, SmoothNoozStory story2)
      {
        Point pt1 = story1.SpatialTopLeft();
        Point pt2 = story2.SpatialTopLeft();

        if (pt1.Y < pt2.Y)
          return -1;
        else if ((pt1.Y == pt2.Y) && (pt1.X < pt2.X))
          return -1;
        else if ((pt1.Y == pt2.Y) && (pt1.X == pt2.X))
          return 0;
        else
          return 1;
      }

      public void InitFromDBPage(SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage from)
      {
        this.ItemId = from.ItemId;
        this.BatchGuid = from.BatchGuid;
        this.ObjectId = from.ObjectId;
        this.SectionHeader = from.SectionHeader;
        this.PageName = from.PageName;
        this.ProductName = from.ProductName;
        this.Desk = from.Desk;
        this.Edition = from.Edition;
        this.RunningPageNumber = from.RunningPageNumber;
        this.PubDate = from.PubDate;

        // Copy the stories
        foreach (SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBStory storyFrom in from.Stories)
          Stories.Add(new SmoothNoozStory(storyFrom));

        // By default, copying the stories is done in the DB order. Sort them by their top-left
        //  position on the page.
        Stories.Sort(CompareTopLeftStories);


        char[] delimiters = { ',' };
        // Bounds are left,top,right,bottom and are turned into a Rect of width right-left.
        // Anything but four integers leaves an empty Rect, and the zoom math then divides by zero.
        string[] straSpatialCoords = from.SpatialBounds.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
        if (straSpatialCoords.Length == 4)
        {
          int left, top, right, bottom;
          if (int.TryParse(straSpatialCoords[0], out left) &&
            int.TryParse(straSpatialCoords[1], out top) &&
            int.TryParse(straSpatialCoords[2], out right) &&
            int.TryParse(straSpatialCoords[3], out bottom))
          {
            this.SpatialBounds = new Rect(left, top, right - left, bottom - top);
          }
        }
      }


      public int ItemId { get; set; }
      public string BatchGuid { get; set; }
      public string ObjectId { get; set; }
      public string SectionHeader { get; set; }
      public string PageName { get; set; }
      public string ProductName { get; set; }
      public string Desk { get; set; }
      public string Edition { get; set; }
      public string RunningPageNumber { get; set; }
      public Rect SpatialBounds { get; set; }
      public DateTime PubDate { get; set; }
      public Image ThumbnailImg { get; set; }
      public List<SmoothNoozStory> Stories { get; set; }

      // Variables used to deal with the MSI-based pages
      //
      public bool IsMetadataInited { get; set; }                          // Has the XML file been loaded?
      public Rect DeepZoomRect { get; set; }                              // What are the DZ coordinates for the page?
      public int DeepZoomZOrder { get; set; }                             // Corresp. to the order in DZC_output.xml
      public SmoothNoozPage PrevPage { get; set; }                        // Allows us to track neighbors
      public SmoothNoozPage NextPage { get; set; }                        // without indices (so, from any status)
      public Uri PdfUri { get; set; }                                     // Points to the individual page PDF ("Save As PDF")
      public Uri ThumbnailUri { get; set; }
    }   // end: class SmoothNoozPage

    public class BatchGuid
    {
      /// <summary>
      /// Anything that does not split into exactly six parts on {{ leaves the product name and
      /// edition null and the date at DateTime.MinValue.
      /// </summary>
      public BatchGuid(string strGuid)
      {
        this.GuidString = strGuid.Trim();

        // Assume it conforms to the desired string definition for now
        try
        {
          // Break the syntax into its corresponding pieces.  It looks like this:
          //  7/9/2009 10:07:06 AM:  {{fc441976-0b5c-48b8-a08b-9f6097280955} {2009-07-09 04:00:00Z} {  }  {{Daily Example|}} {{City Edition|CE}}XYZ {{|}}}
          string[] strings = { "{{" };
          string[] straCutup = strGuid.Split(strings, StringSplitOptions.None);
          if (straCutup.Length == 6)
          {
            // The zeroth element is empty
            for (int i = 0; i < straCutup.Length; ++i)
            {
              char[] charsToTrim = { '}', ' ' };
              // The closing braces and spaces around each part are removed before use.
              straCutup[i] = straCutup[i].Trim(charsToTrim);
            }

            _productname = straCutup[3];
            _edition = straCutup[4];
            string datepart = straCutup[1];
            CultureInfo cultureInfo = new CultureInfo("en-US");
            // The date part must start as yyyy-MM-dd; the fixed offsets 0, 5 and 8 read the year,
            // month and day, and a parse failure is swallowed by the catch.
            _pubdate = new DateTime(int.Parse(datepart.Substring(0, 4), cultureInfo.NumberFormat),
              int.Parse(datepart.Substring(5, 2), cultureInfo.NumberFormat),
              int.Parse(datepart.Substring(8, 2), cultureInfo.NumberFormat));
          }

        }
        catch (Exception exc)
        {
          exc.ToString();         // Ignorable
        }
      }

      private string _productname;
      private string _edition;
      private DateTime _pubdate;

      public string GuidString { get; set; }
      public string ProductName { get { return _productname; } }
      public string Edition { get { return _edition; } }
      public DateTime PubDate { get { return _pubdate; } }
    }

    /// <summary>
    /// A stable data container.
    /// </summary>
    protected class SectionPages
    {
      public string SectionName { get; set; }
      public List<SmoothNoozPage> ListOfPages { get { return _listOfPages; } }

      protected List<SmoothNoozPage> _listOfPages = new List<SmoothNoozPage>();
    }
    protected class DeskPages
    {
      public string DeskName { get; set; }
      public List<SmoothNoozPage> ListOfPages { get { return _listOfPages; } }

      protected List<SmoothNoozPage> _listOfPages = new List<SmoothNoozPage>();
    }

    #endregion


  }       // end: class
}       // end: namespace
