using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;

using Telririx.SmoothNooz.SmoothNoozWebServiceReference;
using System.ComponentModel;
using System.ServiceModel;
using System.Diagnostics;

namespace Telririx.SmoothNooz
{
    /// <summary>
    /// Shows a placeholder thumbnail for every page, then fetches the real images with at most
    /// MaxProxies requests in flight; the rest wait in a FIFO queue.
    /// </summary>
    public class ThumbLoader
    {
        // Using a dictionary rather than a concurrent bag  - this could be problematic if >=100
        // batches are loaded simultaneously - not likely for the forseeable future.
        Dictionary<string, NewsScape.SmoothNoozPage> _dictRequestedPageThumbs = new Dictionary<string, NewsScape.SmoothNoozPage>();
        /// <summary>
        /// Pages waiting for a free slot, served in arrival order when a proxy finishes closing.
        /// </summary>
        List<NewsScape.SmoothNoozPage> _listRequestQueue = new List<NewsScape.SmoothNoozPage>();

        private const int MaxProxies = 4;

        NewsScape _newsScape;

        /// <summary>
        /// Returns true only if at least one page was set up and no exception escaped; an empty
        /// page list gives false.
        /// </summary>
        public bool Init(NewsScape newsScape)
        {
            bool fSuccess = false;
            _newsScape = newsScape;

            try
            {
                foreach (NewsScape.SmoothNoozPage page in newsScape.OrderedPages)
                {
                    // Create the image control to hold the thumbnail. Intialize with the loading image.
                    Image imgThumbnail = new Image();
                    imgThumbnail.Source = new BitmapImage(new Uri("/misc/loading_page_thumb.png", UriKind.Relative));
                    imgThumbnail.Stretch = Stretch.Uniform;
                    imgThumbnail.MaxHeight = 128;
                    imgThumbnail.MaxWidth = 128;
                    imgThumbnail.HorizontalAlignment = HorizontalAlignment.Center;
                    imgThumbnail.VerticalAlignment = VerticalAlignment.Center;

                    page.ThumbnailImg = imgThumbnail;
                    page.ThumbnailImg.Cursor = Cursors.Hand;

                    // The page joins the stories pane before its download starts, so the
                    // placeholder is visible while the thumbnail loads.
                    newsScape.AddPageToStoriesPane(page);

                    InitiateDownload(page);

                    fSuccess = true;
                }
            }
            catch (Exception err)
            {
                err.ToString();
                fSuccess = false;

            }
            return (fSuccess);
        }

        /// <summary>
        /// The dictionary count is the number of active downloads, so a slot is taken only once the
        /// async call has been issued.
        /// </summary>
        private void InitiateDownload(NewsScape.SmoothNoozPage page)
        {
            // Check number of active downloads, queue the request if we have hit the maximum.
            if (_dictRequestedPageThumbs.Count >= MaxProxies)
            {
                _listRequestQueue.Add(page);
                return;
            }


            try
            {
                SmoothNoozWebServiceReference.SmoothNoozDataServiceClient proxyClient =  _newsScape.MakeNewDataServiceClient();

                if (proxyClient != null)
                {
                    proxyClient.SelectThumbsByGuidCompleted += new EventHandler<SmoothNoozWebServiceReference.SelectThumbsByGuidCompletedEventArgs>(SelectThumbsByGuid_Completed);

                    // The page goes with the call, so its slot is freed whatever the call returns.
                    proxyClient.SelectThumbsByGuidAsync(page.BatchGuid, page.ObjectId, page);
                    // Keyed by ObjectId, so a second request for the same id replaces the first
                    // entry and the count stays the same.
                    _dictRequestedPageThumbs[page.ObjectId] = page;
                }
            }
            catch (Exception err)
            {
                err.ToString();
            }
        }

        private void SelectThumbsByGuid_Completed(object sender,
            SmoothNoozWebServiceReference.SelectThumbsByGuidCompletedEventArgs args)
        {
            // Close the proxy
            SmoothNoozWebServiceReference.SmoothNoozDataServiceClient proxyClient = sender as SmoothNoozWebServiceReference.SmoothNoozDataServiceClient;
            // A proxy that is not Opened (faulted by a failed call) is aborted below instead.
            if (proxyClient != null && proxyClient.State == CommunicationState.Opened)
            {
                // Close the proxy. We asser that the download is complete so there should be no
                // way for the proxy to be in use at this point.

                proxyClient.CloseCompleted += new EventHandler<AsyncCompletedEventArgs>(ProxyClient_CloseCompleted);
                proxyClient.CloseAsync();
            }

            try
            {
                // Any result other than exactly one thumbnail is ignored, and that page keeps the
                // placeholder.
                if (args.Result != null && args.Result.Count == 1)
                {
                    DbThumbnail thumbnail = args.Result[0];
                    // This is written this way to protect against the possibility of the thumbnail being delivered
                    // after a new batch is loaded, with the same ids, but representing different thumbnails. That
                    // shouldn't happen, but a slip-up on my end could potentially overwrite a wrong page thumbnail. 

                    NewsScape.SmoothNoozPage page;
                    if (_dictRequestedPageThumbs.TryGetValue(thumbnail.ObjectId, out page))
                    {
                        Debug.Assert(page != null);

                        // Removing the entry frees a download slot before the next queued page is
                        // started.
                        _dictRequestedPageThumbs.Remove(page.ObjectId);
                        MemoryStream stmThumbnail = new MemoryStream(thumbnail.ImageData);
                        BitmapImage img = new BitmapImage();
                        img.SetSource(stmThumbnail);

                        page.ThumbnailImg.Source = img;
                    }
                    else
                    {
                        Debug.Assert(false);
                    }
                }
            }
            catch (Exception err)
            {
                ErrorWindow errorWin = new ErrorWindow(err);
                errorWin.Show();
            }
            finally
            {
                // Any other result frees this call's slot here. A faulted proxy gets no
                // CloseCompleted, so the handler runs now: it aborts the proxy and starts the next page.
                _dictRequestedPageThumbs.Remove(((NewsScape.SmoothNoozPage)args.UserState).ObjectId);
                if (proxyClient != null && proxyClient.State == CommunicationState.Faulted)
                    ProxyClient_CloseCompleted(proxyClient, null);
            }
        }

        private void ProxyClient_CloseCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Close the proxy
            SmoothNoozWebServiceReference.SmoothNoozDataServiceClient proxyClient = sender as SmoothNoozWebServiceReference.SmoothNoozDataServiceClient;
            // A close that failed leaves the proxy faulted; aborting it closes it.
            if (proxyClient != null && proxyClient.State == CommunicationState.Faulted)
                proxyClient.Abort();
            // The queue advances only after a proxy has fully closed, which keeps open proxies at
            // or below MaxProxies.
            if (proxyClient != null && proxyClient.State == CommunicationState.Closed)
            {
                if (_listRequestQueue.Count > 0)
                {
                    // When a download is complete, check to see if any are queued and then start it.
                    NewsScape.SmoothNoozPage page = _listRequestQueue[0];
                    _listRequestQueue.RemoveAt(0);
                    InitiateDownload(page);
                }
            }
        }
    }
}
