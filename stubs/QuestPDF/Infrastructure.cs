// Stand-in for the QuestPDF package: the interfaces, text style and document options the callers use.
// A container is a slot in the element tree (see Elements.cs); a document composes pages into an IDocumentContainer.
using QuestPDF.Fluent;

namespace QuestPDF.Infrastructure;

public interface IContainer;

public interface ITableCellContainer : IContainer;

public interface IComponent
{
    void Compose(IContainer container);
}

public interface IDocumentContainer
{
    void Page(Action<PageDescriptor> handler);
}

public interface IDocument
{
    void Compose(IDocumentContainer container);
    DocumentMetadata GetMetadata() => new();
}

public enum LicenseType { Community }

public enum Unit { Point }

public enum ImageCompressionQuality { Best, VeryHigh }

public class DocumentMetadata
{
    public string Title { get; set; }
    public string Subject { get; set; }
    public string Keywords { get; set; }
    public string Author { get; set; }
    public string Creator { get; set; }
    // PDFsharp writes its own producer name, so this one is not written.
    public string Producer { get; set; }
    public DateTimeOffset CreationDate { get; set; } = DateTimeOffset.Now;
    public DateTimeOffset ModifiedDate { get; set; } = DateTimeOffset.Now;
}

// Default hands out a new object each time, so writes to it change nothing; images are rasterised at 144 DPI.
public class DocumentSettings
{
    public static DocumentSettings Default => new();
    public int ImageRasterDpi { get; set; } = 144;
    public ImageCompressionQuality ImageCompressionQuality { get; set; } = ImageCompressionQuality.VeryHigh;
}

// Immutable: each call returns a changed copy. Unset values are inherited from the enclosing default style.
public class TextStyle
{
    internal float? Size, Height;
    internal string Color;
    internal string[] Families;
    internal int? Weight;
    internal bool? Italic, Underline;

    public static TextStyle Default { get; } = new();

    internal TextStyle With(Action<TextStyle> change)
    {
        var copy = (TextStyle)MemberwiseClone();
        change(copy);
        return copy;
    }

    internal TextStyle Merge(TextStyle o) => With(s =>
    {
        s.Size = o.Size ?? Size;
        s.Height = o.Height ?? Height;
        s.Color = o.Color ?? Color;
        s.Families = o.Families ?? Families;
        s.Weight = o.Weight ?? Weight;
        s.Italic = o.Italic ?? Italic;
        s.Underline = o.Underline ?? Underline;
    });

    public TextStyle FontSize(float value) => With(s => s.Size = value);
    public TextStyle FontColor(string color) => With(s => s.Color = color);
    public TextStyle FontFamily(params string[] families) => With(s => s.Families = families);
    public TextStyle LineHeight(float factor) => With(s => s.Height = factor);
    public TextStyle Bold() => With(s => s.Weight = 700);
    public TextStyle SemiBold() => With(s => s.Weight = 600);
    // The fallback's families are tried after this style's own, when those are not installed.
    public TextStyle Fallback(Func<TextStyle, TextStyle> fallback) =>
        With(s => s.Families = [.. Families ?? [], .. fallback(Default).Families ?? []]);
}
