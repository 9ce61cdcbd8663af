// Stand-in for the Silverlight 4 runtime: the Deep Zoom element, without drawing. It downloads its
// source's XML and keeps the viewport with Silverlight's viewport math.
using System.Net;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows.Controls
{
    public class MultiScaleImage : FrameworkElement
    {
        private MultiScaleTileSource _source;
        private Point _origin;
        private double _viewportWidth = 1.0;

        public event RoutedEventHandler ImageOpenSucceeded;
        public event EventHandler<ExceptionRoutedEventArgs> ImageOpenFailed;
        public event RoutedEventHandler ViewportChanged;
        public event RoutedEventHandler MotionFinished;

        public bool UseSprings { get; set; } = true;

        /// <summary>Setting a Deep Zoom source downloads its XML asynchronously.</summary>
        public MultiScaleTileSource Source
        {
            get { return _source; }
            set
            {
                _source = value;
                var dz = value as DeepZoomImageTileSource;
                if (dz == null || dz.UriSource == null) return;
                // The download may start on a pool thread (in a service call's completion); its end is
                // posted to the UI thread.
                var dispatcher = SilverlightStandIn.PluginHost.Dispatcher;
                dispatcher.OperationStarted();
                var client = new WebClient();
                client.DownloadStringCompleted += (s, e) => SilverlightStandIn.PluginHost.Post(() =>
                {
                    dispatcher.OperationCompleted();
                    if (!ReferenceEquals(_source, dz)) return;
                    Exception error = e.Error;
                    if (error == null)
                    {
                        try { XDocument.Parse(e.Result); }
                        catch (Exception parse) { error = parse; }
                    }
                    if (error == null) ImageOpenSucceeded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
                    else ImageOpenFailed?.Invoke(this, new ExceptionRoutedEventArgs(error) { OriginalSource = this });
                });
                client.DownloadStringAsync(dz.UriSource);
            }
        }

        public Point ViewportOrigin { get { return _origin; } set { _origin = value; Moved(); } }
        public double ViewportWidth { get { return _viewportWidth; } set { _viewportWidth = value; Moved(); } }

        /// <summary>origin + point × ViewportWidth / ActualWidth, on both axes.</summary>
        public Point ElementToLogicalPoint(Point elementPoint)
        {
            double scale = _viewportWidth / ActualWidth;
            return new Point(_origin.X + elementPoint.X * scale, _origin.Y + elementPoint.Y * scale);
        }

        /// <summary>Divides ViewportWidth by the factor, keeping the logical point where it is.</summary>
        public void ZoomAboutLogicalPoint(double zoomIncrementFactor, double zoomCenterLogicalX, double zoomCenterLogicalY)
        {
            _origin = new Point(zoomCenterLogicalX - (zoomCenterLogicalX - _origin.X) / zoomIncrementFactor,
                                zoomCenterLogicalY - (zoomCenterLogicalY - _origin.Y) / zoomIncrementFactor);
            _viewportWidth /= zoomIncrementFactor;
            Moved();
        }

        /// <summary>The viewport moved: ViewportChanged, then MotionFinished when the motion ends.</summary>
        private void Moved()
        {
            SilverlightStandIn.PluginHost.Post(() => ViewportChanged?.Invoke(this, new RoutedEventArgs { OriginalSource = this }));
            SilverlightStandIn.PluginHost.Post(() => MotionFinished?.Invoke(this, new RoutedEventArgs { OriginalSource = this }));
        }
    }
}
