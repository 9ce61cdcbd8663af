// Stand-in for the Silverlight 4 runtime: the value types that the application uses, as plain holders.
using System.Globalization;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>
        /// Each coordinate is rounded to at most four decimals in the invariant culture, so
        /// (1.23456, 2) gives "1.2346,2". Silverlight's Point prints the full values in the current
        /// culture.
        /// </summary>
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0:0.####},{1:0.####}", X, Y); }
    }

    public struct Size
    {
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Rect
    {
        /// <summary>
        /// Negative sizes are stored as given here, while Silverlight's Rect constructor throws
        /// ArgumentException for a negative width or height.
        /// </summary>
        public Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }

        /// <summary>Grows the rectangle so that it holds the point.</summary>
        public void Union(Point point)
        {
            double left = Math.Min(Left, point.X), top = Math.Min(Top, point.Y);
            double right = Math.Max(Right, point.X), bottom = Math.Max(Bottom, point.Y);
            X = left; Y = top; Width = right - left; Height = bottom - top;
        }
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; private set; }
        public GridUnitType GridUnitType { get; private set; }
        public static GridLength Auto { get { return new GridLength(1, GridUnitType.Auto); } }
        public override string ToString()
        {
            if (GridUnitType == GridUnitType.Auto) return "Auto";
            if (GridUnitType == GridUnitType.Star) return Value == 1 ? "*" : Value.ToString(CultureInfo.InvariantCulture) + "*";
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextAlignment { Center, Left, Right, Justify }
    public enum TextWrapping { Wrap, NoWrap }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    /// <summary>A font weight; ToString gives its name, as Silverlight's does.</summary>
    public struct FontWeight
    {
        internal FontWeight(int weight, string name) { Weight = weight; _name = name; }
        internal int Weight;
        private string _name;
        public override string ToString() { return _name ?? "Normal"; }
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return new FontWeight(400, "Normal"); } }
        public static FontWeight SemiBold { get { return new FontWeight(600, "SemiBold"); } }
        public static FontWeight Bold { get { return new FontWeight(700, "Bold"); } }
    }

    /// <summary>A font style; ToString gives its name, as Silverlight's does.</summary>
    public struct FontStyle
    {
        internal FontStyle(string name) { _name = name; }
        private string _name;
        public override string ToString() { return _name ?? "Normal"; }
    }

    public static class FontStyles
    {
        public static FontStyle Normal { get { return new FontStyle("Normal"); } }
        public static FontStyle Italic { get { return new FontStyle("Italic"); } }
    }
}

namespace System.Windows.Media
{
    /// <summary>An ARGB colour; ToString gives "#AARRGGBB", as Silverlight's does.</summary>
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; set; }
        public override string ToString() { return Source; }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }
    public enum FillRule { EvenOdd, Nonzero }

    public abstract class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1.0;
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() { return Color.ToString(); }
    }

    public class GradientStop : DependencyObject
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    [Markup.ContentProperty("GradientStops")]
    public abstract class GradientBrush : Brush
    {
        public Collections.ObjectModel.Collection<GradientStop> GradientStops { get; } = new Collections.ObjectModel.Collection<GradientStop>();
    }

    public class LinearGradientBrush : GradientBrush
    {
        public Point StartPoint { get; set; }
        /// <summary>
        /// EndPoint starts at (0,0) here, so both ends coincide until it is set. Silverlight's
        /// LinearGradientBrush defaults it to (1,1).
        /// </summary>
        public Point EndPoint { get; set; }
    }

    public class RadialGradientBrush : GradientBrush
    {
        public RadialGradientBrush() { }
        public RadialGradientBrush(Color startColor, Color endColor)
        {
            GradientStops.Add(new GradientStop { Color = startColor, Offset = 0 });
            GradientStops.Add(new GradientStop { Color = endColor, Offset = 1 });
        }
    }

    /// <summary>No layout engine: every transform between elements is the identity.</summary>
    public class GeneralTransform : DependencyObject
    {
        /// <summary>
        /// Silverlight maps the point through the layout offsets and transforms between the two
        /// elements. Here any code that relies on positions gets the input point back unchanged.
        /// </summary>
        public Point Transform(Point point) { return point; }
    }

    public abstract class Geometry : DependencyObject { }

    public class PathGeometry : Geometry
    {
        public FillRule FillRule { get; set; }
        public Collections.ObjectModel.Collection<PathFigure> Figures { get; } = new Collections.ObjectModel.Collection<PathFigure>();
    }

    public class PathFigure : DependencyObject
    {
        public bool IsClosed { get; set; }
        public Point StartPoint { get; set; }
        public Collections.ObjectModel.Collection<PathSegment> Segments { get; } = new Collections.ObjectModel.Collection<PathSegment>();
    }

    public abstract class PathSegment : DependencyObject { }

    public class LineSegment : PathSegment
    {
        public Point Point { get; set; }
    }

    public class PointCollection : Collections.ObjectModel.Collection<Point> { }

    public abstract class ImageSource : DependencyObject { }

    /// <summary>A Deep Zoom source; the MultiScaleImage downloads its XML.</summary>
    public abstract class MultiScaleTileSource : DependencyObject { }

    public class DeepZoomImageTileSource : MultiScaleTileSource
    {
        public DeepZoomImageTileSource() { }
        public DeepZoomImageTileSource(Uri sourceUri) { UriSource = sourceUri; }
        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>Keeps the image's URI, or the bytes handed to SetSource; nothing is decoded or drawn.</summary>
    public class BitmapImage : ImageSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
        internal int StreamLength = -1;
        public void SetSource(IO.Stream streamSource)
        {
            var copy = new IO.MemoryStream();
            streamSource.CopyTo(copy);
            StreamLength = (int)copy.Length;
        }
        public override string ToString()
        {
            return UriSource != null ? UriSource.OriginalString : string.Format("stream of {0} bytes", StreamLength);
        }
    }
}

namespace System.Windows.Media.Effects
{
    public abstract class Effect : DependencyObject { }

    public class DropShadowEffect : Effect
    {
        public double Opacity { get; set; } = 1.0;
        /// <summary>
        /// ShadowDepth, BlurRadius and Color start at 0, 0 and transparent black here.
        /// Silverlight's DropShadowEffect starts them at 5, 5 and opaque black.
        /// </summary>
        public double ShadowDepth { get; set; }
        public double BlurRadius { get; set; }
        public Color Color { get; set; }
    }
}

namespace System.Windows.Markup
{
    /// <summary>Names the property that an element's XAML content goes to.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
