// Stand-in for the QuestPDF package: page sizes, the Material palette colours the callers name (hex strings),
// and a placeholder image drawn with SkiaSharp.
using SkiaSharp;

namespace QuestPDF.Helpers;

public record PageSize(float Width, float Height)
{
    public PageSize Portrait() => Width <= Height ? this : new(Height, Width);
    public PageSize Landscape() => Width >= Height ? this : new(Height, Width);
}

public static class PageSizes
{
    public static PageSize A4 => new(595.28f, 841.89f);
}

public static class Colors
{
    public const string Black = "#000000";
    public const string White = "#FFFFFF";
    public const string Transparent = "#00000000";

    public static class Grey
    {
        public const string Lighten4 = "#F5F5F5";
        public const string Lighten3 = "#EEEEEE";
        public const string Lighten2 = "#E0E0E0";
        public const string Lighten1 = "#BDBDBD";
        public const string Medium = "#9E9E9E";
        public const string Darken1 = "#757575";
        public const string Darken2 = "#616161";
        public const string Darken3 = "#424242";
    }

    public static class Blue
    {
        public const string Medium = "#2196F3";
    }
}

public static class Placeholders
{
    // A light grey PNG with a cross, for a missing picture.
    public static byte[] Image(int width, int height)
    {
        // Each call here gives the same grey picture with a cross, whereas QuestPDF's placeholder
        // is filled with a gradient in randomly chosen colours.
        using var bitmap = new SKBitmap(width, height);
        using (var canvas = new SKCanvas(bitmap))
        using (var paint = new SKPaint { Color = SKColor.Parse(Colors.Grey.Lighten1), StrokeWidth = 1, IsAntialias = true })
        {
            canvas.Clear(SKColor.Parse(Colors.Grey.Lighten3));
            canvas.DrawLine(0, 0, width, height, paint);
            canvas.DrawLine(width, 0, 0, height, paint);
        }
        using var data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
        return data.ToArray();
    }
}
