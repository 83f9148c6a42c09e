// Stands in for the phone: Silverlight's brushes, colours, fonts and images, as plain values.
using System.ComponentModel;
using System.Globalization;

namespace System.Windows.Media
{
    [TypeConverter(typeof(ColorConverter))]
    public record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color(a, r, g, b);
    }

    [TypeConverter(typeof(BrushConverter))]
    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class ImageSource { }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }

    [TypeConverter(typeof(FontFamilyConverter))]
    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; }
    }

    /// <summary>Reads "#AARRGGBB", "#RRGGBB" or "Transparent".</summary>
    internal class BrushConverter : TextConverter
    {
        protected override object Parse(string text) => new SolidColorBrush(ParseColor(text));

        internal static Color ParseColor(string text)
        {
            // Colour names other than Transparent, such as Red, throw a FormatException here;
            // Silverlight's XAML accepts the named colours.
            if (text == "Transparent") return default;
            var argb = uint.Parse(text.TrimStart('#'), NumberStyles.HexNumber) | (text.Length == 7 ? 0xFF000000 : 0);
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }

    internal class ColorConverter : TextConverter
    {
        protected override object Parse(string text) => BrushConverter.ParseColor(text);
    }

    internal class FontFamilyConverter : TextConverter
    {
        protected override object Parse(string text) => new FontFamily(text);
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; }
    }
}

// The app names these two namespaces in using directives without using their types.
namespace System.Windows.Media.Animation { public class Storyboard { } }
namespace System.Windows.Ink { public class Stroke { } }
