// Stand-in for the QuestPDF package: text and fonts. Spans are wrapped into lines at word breaks using PDFsharp's
// measurement; a block too tall for the page goes on line by line on the next. Fonts come from FontManager.RegisterFont
// and, for families not registered, from the TrueType files installed on the machine (DejaVu Sans when the family is
// missing), handed to PDFsharp through its IFontResolver.
using System.Buffers.Binary;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using QuestPDF.Infrastructure;

namespace QuestPDF.Drawing;

public static class FontManager
{
    public static void RegisterFont(Stream stream)
    {
        using var memory = new MemoryStream();
        stream.CopyTo(memory);
        var data = memory.ToArray();
        Fonts.Add((offset, length) => data.AsSpan((int)offset, length).ToArray(), () => data);
    }
}

internal sealed class Fonts : IFontResolver
{
    private sealed record Face(string Key, string Family, int Weight, bool Italic, int Stretch, Func<byte[]> Load);

    private static readonly List<Face> _faces = [];
    private static readonly Lock _gate = new();
    private static bool _scanned;
    private static readonly string[] _fallback = ["DejaVu Sans", "Liberation Sans", "Arial", "Noto Sans"];

    static Fonts()
    {
        if (GlobalFontSettings.FontResolver is null)
            GlobalFontSettings.FontResolver = new Fonts();
    }

    // Reads the family names (name IDs 1 and 16), weight, width and italic flag from a TrueType file's tables.
    internal static void Add(Func<long, int, byte[]> read, Func<byte[]> load)
    {
        int U16(byte[] b, int at) => BinaryPrimitives.ReadUInt16BigEndian(b.AsSpan(at));
        var head = read(0, 12);
        var tables = read(12, 16 * U16(head, 4));
        int weight = 400, stretch = 5;
        var italic = false;
        var names = new List<string>();
        for (var i = 0; i < tables.Length / 16; i++)
        {
            var tag = Encoding.ASCII.GetString(tables, 16 * i, 4);
            long offset = BinaryPrimitives.ReadUInt32BigEndian(tables.AsSpan(16 * i + 8));
            var length = (int)BinaryPrimitives.ReadUInt32BigEndian(tables.AsSpan(16 * i + 12));
            if (tag == "OS/2" && length >= 64)
            {
                var os2 = read(offset, 64);
                (weight, stretch, italic) = (U16(os2, 4), U16(os2, 6), (U16(os2, 62) & 1) != 0);
            }
            else if (tag == "name")
            {
                var table = read(offset, length);
                for (var j = 0; j < U16(table, 2); j++)
                {
                    int at = 6 + 12 * j, platform = U16(table, at), id = U16(table, at + 6);
                    if (id != 1 && id != 16)
                        continue;
                    var start = U16(table, 4) + U16(table, at + 10);
                    var text = platform is 0 or 3
                        ? Encoding.BigEndianUnicode.GetString(table, start, U16(table, at + 8))
                        : Encoding.Latin1.GetString(table, start, U16(table, at + 8));
                    if (!names.Contains(text, StringComparer.OrdinalIgnoreCase))
                        names.Add(text);
                }
            }
        }
        lock (_gate)
            foreach (var name in names)
                _faces.Add(new Face($"qpdf{_faces.Count}", name, weight, italic, stretch, load));
    }

    private static void Scan()
    {
        _scanned = true;
        var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        string[] folders = ["/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(home, ".fonts"),
            Path.Combine(home, ".local/share/fonts"), Environment.GetFolderPath(Environment.SpecialFolder.Fonts)];
        var options = new EnumerationOptions { RecurseSubdirectories = true, MatchCasing = MatchCasing.CaseInsensitive, IgnoreInaccessible = true };
        // Only files ending in .ttf are read, so .otf fonts and .ttc collections installed on the
        // machine are never found by this stub, unlike QuestPDF, which gets installed fonts
        // through SkiaSharp's font manager.
        foreach (var file in folders.Where(f => f != "" && Directory.Exists(f)).SelectMany(f => Directory.EnumerateFiles(f, "*.ttf", options)))
        {
            try
            {
                using var stream = File.OpenRead(file);
                Add((offset, length) =>
                {
                    var buffer = new byte[length];
                    stream.Position = offset;
                    stream.ReadExactly(buffer);
                    return buffer;
                }, () => File.ReadAllBytes(file));
            }
            catch (Exception e) when (e is IOException or ArgumentException or UnauthorizedAccessException)
            {
            }
        }
    }

    private static Face Best(IEnumerable<string> families, int weight, bool italic)
    {
        foreach (var family in families)
        {
            var face = _faces.Where(f => string.Equals(f.Family, family, StringComparison.OrdinalIgnoreCase))
                             .MinBy(f => (f.Italic == italic ? 0 : 1000) + Math.Abs(f.Weight - weight) + (f.Stretch == 5 ? 0 : 50));
            if (face != null)
                return face;
        }
        return null;
    }

    // The face to draw with, and whether PDFsharp must embolden or slant it.
    internal static (string Key, XFontStyleEx Simulate) Pick(string[] families, int weight, bool italic)
    {
        lock (_gate)
        {
            var face = Best(families, weight, italic);
            if (face == null && !_scanned)
            {
                Scan();
                face = Best(families, weight, italic);
            }
            face ??= Best(_fallback, weight, italic) ?? _faces.FirstOrDefault()
                ?? throw new InvalidOperationException("No TrueType font was found: register one with FontManager.RegisterFont.");
            var simulate = (weight >= 600 && face.Weight < 550 ? XFontStyleEx.Bold : 0) | (italic && !face.Italic ? XFontStyleEx.Italic : 0);
            return (face.Key, simulate);
        }
    }

    public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
    {
        lock (_gate)
            if (_faces.Any(f => f.Key == familyName))
                return new FontResolverInfo(familyName, bold, italic);
        var (key, simulate) = Pick([familyName], bold ? 700 : 400, italic);
        return new FontResolverInfo(key, simulate.HasFlag(XFontStyleEx.Bold), simulate.HasFlag(XFontStyleEx.Italic));
    }

    public byte[] GetFont(string faceName)
    {
        lock (_gate)
            return _faces.First(f => f.Key == faceName).Load();
    }

    internal static XFont Get(Ctx c, TextStyle s)
    {
        var size = s.Size ?? 12;
        var (key, simulate) = Pick(s.Families ?? [], s.Weight ?? 400, s.Italic ?? false);
        var id = $"{key}|{simulate}|{size}";
        if (!c.Fonts.TryGetValue(id, out var font))
            c.Fonts[id] = font = new XFont(key, size, simulate, new XPdfFontOptions(PdfFontEncoding.Unicode));
        return font;
    }
}

internal sealed class TextSpan
{
    public string Text;
    public string Link;
    public TextStyle Style = TextStyle.Default;
    public TextStyle Final = TextStyle.Default;
}

internal sealed class TextBlock : Element
{
    private sealed record Run(string Text, XFont Font, TextStyle Style, string Link, float X, float W);

    private sealed class TextLine
    {
        public readonly List<Run> Runs = [];
        public float W, H, Ascent;
    }

    public readonly List<TextSpan> Spans = [];
    public int MaxLines;
    public string Ellipsis;
    private int _first;
    private (float W, List<TextLine> Lines) _cache;

    public override void Resolve(TextStyle style)
    {
        foreach (var span in Spans)
            span.Final = style.Merge(span.Style);
    }

    private List<TextLine> Layout(Ctx c, float w)
    {
        if (_cache.Lines != null && Math.Abs(_cache.W - w) < Eps)
            return _cache.Lines;
        var lines = new List<TextLine> { new() };
        void Add(TextSpan span, XFont font, float lineH, float ascent, string text, float width)
        {
            var line = lines[^1];
            var last = line.Runs.Count > 0 ? line.Runs[^1] : null;
            if (last != null && last.Font == font && last.Style == span.Final && last.Link == span.Link)
                line.Runs[^1] = last with { Text = last.Text + text, W = last.W + width };
            else
                line.Runs.Add(new Run(text, font, span.Final, span.Link, line.W, width));
            line.W += width;
            (line.H, line.Ascent) = (Math.Max(line.H, lineH), Math.Max(line.Ascent, ascent));
        }
        foreach (var span in Spans)
        {
            var font = Fonts.Get(c, span.Final);
            var natural = (float)font.GetHeight();
            var lineH = natural * (span.Final.Height ?? 1);
            var ascent = (float)(font.Size * font.Metrics.Ascent / font.Metrics.UnitsPerEm) + (lineH - natural) / 2;
            float Measure(string s) => (float)c.G.MeasureString(s, font).Width;
            lines[^1].H = Math.Max(lines[^1].H, lineH);
            foreach (var word in Words(span.Text ?? ""))
            {
                if (word == "\n")
                {
                    lines.Add(new TextLine { H = lineH });
                    continue;
                }
                var blank = string.IsNullOrWhiteSpace(word);
                if (blank && lines.Count > 1 && lines[^1].Runs.Count == 0)
                    continue;
                var width = Measure(word);
                if (!blank && lines[^1].W + width > w + Eps && lines[^1].Runs.Count > 0)
                    lines.Add(new TextLine());
                if (blank || width <= w + Eps)
                {
                    Add(span, font, lineH, ascent, word, width);
                    continue;
                }
                var piece = "";
                foreach (var ch in word)
                {
                    if (piece.Length > 0 && Measure(piece + ch) > w + Eps)
                    {
                        Add(span, font, lineH, ascent, piece, Measure(piece));
                        lines.Add(new TextLine());
                        piece = "";
                    }
                    piece += ch;
                }
                Add(span, font, lineH, ascent, piece, Measure(piece));
            }
        }
        foreach (var line in lines)
        {
            while (line.Runs.Count > 0 && string.IsNullOrWhiteSpace(line.Runs[^1].Text))
            {
                line.W -= line.Runs[^1].W;
                line.Runs.RemoveAt(line.Runs.Count - 1);
            }
        }
        if (MaxLines > 0 && lines.Count > MaxLines)
        {
            lines.RemoveRange(MaxLines, lines.Count - MaxLines);
            Shorten(c, lines[^1], w);
        }
        _cache = (w, lines);
        return lines;
    }

    // Cuts the last kept line until it ends with the ellipsis within the width.
    private void Shorten(Ctx c, TextLine line, float w)
    {
        if (line.Runs.Count == 0)
            return;
        var last = line.Runs[^1];
        var text = last.Text.TrimEnd();
        float Width(string s) => (float)c.G.MeasureString(s + Ellipsis, last.Font).Width;
        while (text.Length > 0 && last.X + Width(text) > w + Eps)
            text = text[..^1];
        line.Runs[^1] = last with { Text = text + Ellipsis, W = Width(text) };
        line.W = last.X + line.Runs[^1].W;
    }

    private static IEnumerable<string> Words(string text)
    {
        var start = 0;
        for (var i = 0; i <= text.Length; i++)
        {
            var boundary = i == text.Length || text[i] == '\n' || (i > start && char.IsWhiteSpace(text[i]) != char.IsWhiteSpace(text[i - 1]));
            if (!boundary)
                continue;
            if (i > start)
                yield return text[start..i].Replace("\r", "");
            if (i < text.Length && text[i] == '\n')
            {
                yield return "\n";
                start = i + 1;
            }
            else
                start = i;
        }
    }

    public override Plan Measure(Ctx c, float w, float h) => Walk(c, 0, 0, w, h, false);

    public override void Draw(Ctx c, float x, float y, float w, float h) => Walk(c, x, y, w, h, true);

    private Plan Walk(Ctx c, float x, float y, float w, float h, bool draw)
    {
        if (w < -Eps)
            return Plan.Wrap;
        var lines = Layout(c, Math.Max(w, 0));
        float used = 0, width = 0;
        var end = _first;
        while (end < lines.Count && used + lines[end].H <= h + Eps)
        {
            var line = lines[end++];
            if (draw)
                DrawLine(c, line, x, y + used);
            used += line.H;
            width = Math.Max(width, line.W);
        }
        if (end == _first)
            return Plan.Wrap;
        var full = end == lines.Count;
        if (draw)
            _first = full ? 0 : end;
        return new(full ? Fit.Full : Fit.Partial, width, used);
    }

    private static void DrawLine(Ctx c, TextLine line, float x, float top)
    {
        var baseline = top + line.Ascent;
        foreach (var run in line.Runs)
        {
            var color = Ctx.Color(run.Style.Color);
            c.G.DrawString(run.Text, run.Font, new XSolidBrush(color), x + run.X, baseline, XStringFormats.BaseLineLeft);
            if (run.Style.Underline == true)
                c.G.DrawLine(new XPen(color, run.Font.Size / 16), x + run.X, baseline + run.Font.Size / 8, x + run.X + run.W, baseline + run.Font.Size / 8);
            if (run.Link != null)
            {
                var pageH = c.Page.Height.Point;
                c.Page.AddWebLink(new PdfRectangle(new XPoint(x + run.X, pageH - top - line.H), new XPoint(x + run.X + run.W, pageH - top)), run.Link);
            }
        }
    }
}
