// Stands in for the colours and brush of Silverlight's System.Windows.Media that this app uses.
namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B);

    public static class Colors
    {
        public static Color White => new Color(255, 255, 255, 255);
        public static Color Yellow => new Color(255, 255, 255, 0);
    }

    public class SolidColorBrush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; }
    }
}
