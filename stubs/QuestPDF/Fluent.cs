// Stand-in for the QuestPDF package: the fluent calls the callers make. Each call on a container puts an element
// into that slot (Elements.cs) and returns the slot inside it; the Generate calls render through Renderer.cs.
using QuestPDF.Drawing;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace QuestPDF.Fluent;

public class PageDescriptor
{
    internal float W = PageSizes.A4.Width, H = PageSizes.A4.Height, M;
    internal Func<TextStyle, TextStyle> Style;
    internal Box Head = new(), Body = new(), Foot = new();

    public void Size(PageSize size) => (W, H) = (size.Width, size.Height);
    /// <summary>
    /// The unit is ignored and both values are taken as points, whereas QuestPDF converts them from
    /// the unit given.
    /// </summary>
    public void Size(float width, float height, Unit unit = Unit.Point) => (W, H) = (width, height);
    public void Margin(float value) => M = value;
    public void DefaultTextStyle(Func<TextStyle, TextStyle> style) => Style = style;
    public IContainer Header() => Head = new Box();
    public IContainer Content() => Body = new Box();
    public IContainer Footer() => Foot = new Box();
}

public class ColumnDescriptor
{
    internal readonly Column Column = new();

    public void Spacing(float value) => Column.Spacing = value;

    public IContainer Item()
    {
        var item = new Box();
        Column.Items.Add(item);
        return item;
    }
}

public class RowDescriptor
{
    internal readonly Row Row = new();

    private IContainer Add(Row.Kind kind, float size)
    {
        var item = new Box();
        Row.Items.Add((kind, size, item));
        return item;
    }

    public IContainer RelativeItem(float size = 1) => Add(Drawing.Row.Kind.Relative, size);
    public IContainer ConstantItem(float size) => Add(Drawing.Row.Kind.Constant, size);
    public IContainer AutoItem() => Add(Drawing.Row.Kind.Auto, 0);
}

public class TableColumnsDefinitionDescriptor
{
    internal Table Table;

    public void RelativeColumn(float size = 1) => Table.Columns.Add((true, size));
    public void ConstantColumn(float size) => Table.Columns.Add((false, size));
}

public class TableCellDescriptor
{
    internal List<Cell> Cells;

    public ITableCellContainer Cell()
    {
        var cell = new Cell();
        Cells.Add(cell);
        return cell;
    }
}

public class TableDescriptor
{
    internal readonly Table Table = new();

    public void ColumnsDefinition(Action<TableColumnsDefinitionDescriptor> handler) => handler(new() { Table = Table });
    public void Header(Action<TableCellDescriptor> handler) => handler(new() { Cells = Table.Head });
    public ITableCellContainer Cell() => new TableCellDescriptor { Cells = Table.Body }.Cell();
}

public class TextDescriptor
{
    internal readonly TextBlock Block = new();

    public TextSpanDescriptor Span(string text)
    {
        var span = new TextSpan { Text = text };
        Block.Spans.Add(span);
        return new TextSpanDescriptor(Block, span);
    }

    public TextSpanDescriptor Hyperlink(string text, string url)
    {
        var span = Span(text);
        span.Span.Link = url;
        return span;
    }
}

// Changes one span's style; ClampLines applies to the whole text block.
public class TextSpanDescriptor
{
    internal readonly TextBlock Block;
    internal readonly TextSpan Span;

    internal TextSpanDescriptor(TextBlock block, TextSpan span) => (Block, Span) = (block, span);

    private TextSpanDescriptor Set(Func<TextStyle, TextStyle> change)
    {
        Span.Style = change(Span.Style);
        return this;
    }

    public TextSpanDescriptor Style(TextStyle style) => Set(s => s.Merge(style));
    public TextSpanDescriptor FontSize(float value) => Set(s => s.FontSize(value));
    public TextSpanDescriptor FontColor(string color) => Set(s => s.FontColor(color));
    public TextSpanDescriptor FontFamily(params string[] families) => Set(s => s.FontFamily(families));
    public TextSpanDescriptor Fallback(Func<TextStyle, TextStyle> fallback) => Set(s => s.Fallback(fallback));
    public TextSpanDescriptor LineHeight(float factor) => Set(s => s.LineHeight(factor));
    public TextSpanDescriptor NormalWeight() => Set(s => s.With(x => x.Weight = 400));
    public TextSpanDescriptor Medium() => Set(s => s.With(x => x.Weight = 500));
    public TextSpanDescriptor SemiBold() => Set(s => s.SemiBold());
    public TextSpanDescriptor Bold() => Set(s => s.Bold());
    public TextSpanDescriptor Black() => Set(s => s.With(x => x.Weight = 900));
    public TextSpanDescriptor Italic(bool value = true) => Set(s => s.With(x => x.Italic = value));
    public TextSpanDescriptor Underline(bool value = true) => Set(s => s.With(x => x.Underline = value));

    public TextSpanDescriptor ClampLines(int maxLines, string ellipsis = "…")
    {
        (Block.MaxLines, Block.Ellipsis) = (maxLines, ellipsis);
        return this;
    }
}

public class ImageDescriptor
{
    internal ImageBox Image;

    // Images always keep their aspect and scale to the largest size the space allows.
    public ImageDescriptor FitArea() => this;
    /// <summary>
    /// This call changes nothing here, whereas in QuestPDF FitWidth makes the image take the full
    /// available width and lets its height follow from the aspect ratio.
    /// </summary>
    public ImageDescriptor FitWidth() => this;
}

public class LineDescriptor
{
    internal Line Line;

    public LineDescriptor LineColor(string color)
    {
        Line.Color = color;
        return this;
    }

    public LineDescriptor LineDashPattern(float[] pattern)
    {
        Line.Dash = pattern;
        return this;
    }
}

public static class ContainerExtensions
{
    private static T Put<T>(this IContainer container, T element) where T : Element
    {
        ((Box)container).Child = element;
        return element;
    }

    public static IContainer Padding(this IContainer c, float v) => c.Put(new Padding { L = v, T = v, R = v, B = v });
    public static IContainer PaddingVertical(this IContainer c, float v) => c.Put(new Padding { T = v, B = v });
    public static IContainer PaddingHorizontal(this IContainer c, float v) => c.Put(new Padding { L = v, R = v });
    public static IContainer PaddingTop(this IContainer c, float v) => c.Put(new Padding { T = v });
    public static IContainer PaddingBottom(this IContainer c, float v) => c.Put(new Padding { B = v });
    public static IContainer PaddingLeft(this IContainer c, float v) => c.Put(new Padding { L = v });
    public static IContainer PaddingRight(this IContainer c, float v) => c.Put(new Padding { R = v });

    // Border widths and colour given one after the other go to the same border.
    private static IContainer Border(IContainer c, Action<Border> set)
    {
        var border = c as Border ?? c.Put(new Border { Radius = (c as Rounded)?.Radius ?? 0 });
        set(border);
        return border;
    }

    public static IContainer Border(this IContainer c, float v) => Border(c, b => (b.L, b.T, b.R, b.B) = (v, v, v, v));
    public static IContainer BorderVertical(this IContainer c, float v) => Border(c, b => (b.L, b.R) = (v, v));
    public static IContainer BorderHorizontal(this IContainer c, float v) => Border(c, b => (b.T, b.B) = (v, v));
    public static IContainer BorderTop(this IContainer c, float v) => Border(c, b => b.T = v);
    public static IContainer BorderBottom(this IContainer c, float v) => Border(c, b => b.B = v);
    public static IContainer BorderLeft(this IContainer c, float v) => Border(c, b => b.L = v);
    public static IContainer BorderRight(this IContainer c, float v) => Border(c, b => b.R = v);
    public static IContainer BorderColor(this IContainer c, string color) => Border(c, b => b.Color = color);

    public static IContainer Background(this IContainer c, string color) => c.Put(new Background { Color = color, Radius = (c as Rounded)?.Radius ?? 0 });
    public static IContainer CornerRadius(this IContainer c, float radius) => c.Put(new Rounded { Radius = radius });

    public static IContainer AlignLeft(this IContainer c) => c.Put(new Align { H = 0 });
    public static IContainer AlignCenter(this IContainer c) => c.Put(new Align { H = 0.5f });
    public static IContainer AlignRight(this IContainer c) => c.Put(new Align { H = 1 });
    public static IContainer AlignTop(this IContainer c) => c.Put(new Align { V = 0 });
    public static IContainer AlignMiddle(this IContainer c) => c.Put(new Align { V = 0.5f });
    public static IContainer AlignBottom(this IContainer c) => c.Put(new Align { V = 1 });

    public static IContainer Width(this IContainer c, float v) => c.Put(new Constrain { MinW = v, MaxW = v });
    public static IContainer Height(this IContainer c, float v) => c.Put(new Constrain { MinH = v, MaxH = v });
    public static IContainer MinWidth(this IContainer c, float v) => c.Put(new Constrain { MinW = v });
    public static IContainer MaxWidth(this IContainer c, float v) => c.Put(new Constrain { MaxW = v });
    public static IContainer MinHeight(this IContainer c, float v) => c.Put(new Constrain { MinH = v });
    public static IContainer MaxHeight(this IContainer c, float v) => c.Put(new Constrain { MaxH = v });
    public static IContainer Extend(this IContainer c) => c.Put(new Extend { X = true, Y = true });
    public static IContainer ExtendVertical(this IContainer c) => c.Put(new Extend { Y = true });

    // When false, what is put into the returned slot is left out of the document.
    public static IContainer ShowIf(this IContainer c, bool condition) => condition ? c : new Box();
    public static IContainer ShowOnce(this IContainer c) => c.Put(new ShowOnce());
    public static IContainer Container(this IContainer c) => c.Put(new Box());
    public static IContainer DefaultTextStyle(this IContainer c, Func<TextStyle, TextStyle> style) => c.Put(new DefaultStyle { Change = style });
    public static void PageBreak(this IContainer c) => c.Put(new PageBreak());

    public static void Element(this IContainer c, Action<IContainer> handler) => handler(c);
    public static IContainer Element(this IContainer c, Func<IContainer, IContainer> handler) => handler(c);
    public static void Component<T>(this IContainer c, T component) where T : IComponent => component.Compose(c);

    public static void Column(this IContainer c, Action<ColumnDescriptor> handler)
    {
        var column = new ColumnDescriptor();
        handler(column);
        c.Put(column.Column);
    }

    public static void Row(this IContainer c, Action<RowDescriptor> handler)
    {
        var row = new RowDescriptor();
        handler(row);
        c.Put(row.Row);
    }

    public static void Table(this IContainer c, Action<TableDescriptor> handler)
    {
        var table = new TableDescriptor();
        handler(table);
        c.Put(table.Table);
    }

    public static TextSpanDescriptor Text(this IContainer c, string text)
    {
        var descriptor = new TextDescriptor();
        c.Put(descriptor.Block);
        return descriptor.Span(text);
    }

    public static void Text(this IContainer c, Action<TextDescriptor> handler)
    {
        var descriptor = new TextDescriptor();
        handler(descriptor);
        c.Put(descriptor.Block);
    }

    public static ImageDescriptor Image(this IContainer c, byte[] data) => new() { Image = c.Put(new ImageBox { Data = data }) };

    public static LineDescriptor LineHorizontal(this IContainer c, float thickness) => new() { Line = c.Put(new Line { Thickness = thickness }) };

    // A table cell's place (1-based) and span.
    public static ITableCellContainer Row(this ITableCellContainer c, uint value) => Cell(c, k => k.Row = value);
    public static ITableCellContainer Column(this ITableCellContainer c, uint value) => Cell(c, k => k.Col = value);
    public static ITableCellContainer RowSpan(this ITableCellContainer c, uint value) => Cell(c, k => k.RowSpan = value);
    public static ITableCellContainer ColumnSpan(this ITableCellContainer c, uint value) => Cell(c, k => k.ColSpan = value);

    private static ITableCellContainer Cell(ITableCellContainer c, Action<Cell> set)
    {
        set((Cell)c);
        return c;
    }
}

public static class GenerateExtensions
{
    public static void GeneratePdf(this IDocument document, Stream stream) => Renderer.Pdf(document).Save(stream, false);

    public static void GeneratePdf(this IDocument document, string filePath)
    {
        using var file = File.Create(filePath);
        document.GeneratePdf(file);
    }

    // One PNG per page.
    public static IEnumerable<byte[]> GenerateImages(this IDocument document) => Renderer.Images(document);

    public static void GenerateXps(this IDocument document, Stream stream) => Renderer.Xps(document, stream);
}
