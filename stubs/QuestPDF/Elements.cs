// Stand-in for the QuestPDF package: the element tree and its layout. Each element is measured top-down (the
// parent gives the width and the height still free on the page) and says whether it fits fully, partly (columns,
// tables and text can go on on the next page, a page break always does) or not at all. Drawing goes through PDFsharp.
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using QuestPDF.Infrastructure;

namespace QuestPDF.Drawing;

internal enum Fit { Full, Partial, Wrap }

internal readonly record struct Plan(Fit Fit, float W, float H)
{
    public static readonly Plan Wrap = new(Fit.Wrap, 0, 0);
    public static readonly Plan Empty = new(Fit.Full, 0, 0);
}

// What one rendering shares: the page being drawn and the fonts and images already made for the document.
internal sealed class Ctx
{
    public XGraphics G;
    public PdfPage Page;
    public readonly Dictionary<string, XFont> Fonts = [];
    public readonly Dictionary<byte[], XImage> Images = new(ReferenceEqualityComparer.Instance);

    public static XColor Color(string hex)
    {
        var s = (hex ?? Helpers.Colors.Black).TrimStart('#');
        if (s.Length == 3)
            s = string.Concat(s.Select(ch => $"{ch}{ch}"));
        var v = Convert.ToUInt32(s, 16);
        return XColor.FromArgb((int)(s.Length == 8 ? v : 0xFF000000 | v));
    }

    public static bool Visible(string hex) => hex != null && Color(hex).A > 0;
}

internal abstract class Element
{
    public const float Eps = 0.01f;

    // Must not change state: it says what Draw, given the same space, will draw.
    public abstract Plan Measure(Ctx c, float w, float h);

    // Draws what fits and moves on, so the next page goes on from there; a fully drawn element starts over.
    public abstract void Draw(Ctx c, float x, float y, float w, float h);

    protected virtual IEnumerable<Element> Kids => [];

    // Hands the inherited text style down to the text elements.
    public virtual void Resolve(TextStyle style)
    {
        foreach (var kid in Kids)
            kid?.Resolve(style);
    }
}

// A slot with at most one child: the IContainer handed to callers. Wrapping elements derive from it.
internal class Box : Element, IContainer
{
    public Element Child;

    protected override IEnumerable<Element> Kids => [Child];

    public override Plan Measure(Ctx c, float w, float h) =>
        w < -Eps || h < -Eps ? Plan.Wrap : Child?.Measure(c, Math.Max(w, 0), Math.Max(h, 0)) ?? Plan.Empty;

    public override void Draw(Ctx c, float x, float y, float w, float h) => Child?.Draw(c, x, y, w, h);
}

internal sealed class Padding : Box
{
    public float L, T, R, B;

    public override Plan Measure(Ctx c, float w, float h)
    {
        var p = base.Measure(c, w - L - R, h - T - B);
        return p.Fit == Fit.Wrap ? p : p with { W = p.W + L + R, H = p.H + T + B };
    }

    public override void Draw(Ctx c, float x, float y, float w, float h) => base.Draw(c, x + L, y + T, w - L - R, h - T - B);
}

internal sealed class Border : Box
{
    public float L, T, R, B, Radius;
    public string Color = Helpers.Colors.Black;

    public override void Draw(Ctx c, float x, float y, float w, float h)
    {
        base.Draw(c, x, y, w, h);
        if (!Ctx.Visible(Color))
            return;
        var color = Ctx.Color(Color);
        if (Radius > 0 && L > 0 && L == T && L == R && L == B)
        {
            c.G.DrawRoundedRectangle(new XPen(color, L), x, y, w, h, 2 * Radius, 2 * Radius);
            return;
        }
        void Side(float width, float x1, float y1, float x2, float y2)
        {
            if (width > 0)
                c.G.DrawLine(new XPen(color, width), x1, y1, x2, y2);
        }
        Side(T, x - L / 2, y, x + w + R / 2, y);
        Side(B, x - L / 2, y + h, x + w + R / 2, y + h);
        Side(L, x, y, x, y + h);
        Side(R, x + w, y, x + w, y + h);
    }
}

internal sealed class Background : Box
{
    public string Color;
    public float Radius;

    public override void Draw(Ctx c, float x, float y, float w, float h)
    {
        if (Ctx.Visible(Color))
        {
            var brush = new XSolidBrush(Ctx.Color(Color));
            if (Radius > 0)
                c.G.DrawRoundedRectangle(brush, x, y, w, h, 2 * Radius, 2 * Radius);
            else
                c.G.DrawRectangle(brush, x, y, w, h);
        }
        base.Draw(c, x, y, w, h);
    }
}

// Clips its content to a rounded rectangle; borders and backgrounds right inside it are drawn rounded too.
internal sealed class Rounded : Box
{
    public float Radius;

    public override void Draw(Ctx c, float x, float y, float w, float h)
    {
        var state = c.G.Save();
        var path = new XGraphicsPath();
        path.AddRoundedRectangle(x, y, w, h, 2 * Radius, 2 * Radius);
        c.G.IntersectClip(path);
        base.Draw(c, x, y, w, h);
        c.G.Restore(state);
    }
}

// Places its content at its own size within the space given: H and V are 0 (start), 0.5 (centre) or 1 (end).
internal sealed class Align : Box
{
    public float? H, V;

    public override void Draw(Ctx c, float x, float y, float w, float h)
    {
        var p = base.Measure(c, w, h);
        if (p.Fit == Fit.Wrap)
            return;
        float cw = H is null ? w : p.W, ch = V is null ? h : p.H;
        base.Draw(c, x + (w - cw) * (H ?? 0), y + (h - ch) * (V ?? 0), cw, ch);
    }
}

// Width, Height and their Min/Max forms.
internal sealed class Constrain : Box
{
    public float MinW, MinH, MaxW = float.PositiveInfinity, MaxH = float.PositiveInfinity;

    public override Plan Measure(Ctx c, float w, float h)
    {
        if (MinW > w + Eps || MinH > h + Eps)
            return Plan.Wrap;
        var p = base.Measure(c, Math.Min(w, MaxW), Math.Min(h, MaxH));
        return p.Fit == Fit.Wrap ? p : p with { W = Math.Max(MinW, Math.Min(p.W, MaxW)), H = Math.Max(MinH, Math.Min(p.H, MaxH)) };
    }

    public override void Draw(Ctx c, float x, float y, float w, float h) => base.Draw(c, x, y, Math.Min(w, MaxW), Math.Min(h, MaxH));
}

// Takes all the space offered, across (X) and/or down (Y).
internal sealed class Extend : Box
{
    public bool X, Y;

    public override Plan Measure(Ctx c, float w, float h)
    {
        var p = base.Measure(c, w, h);
        return p.Fit == Fit.Wrap ? p : p with { W = X ? w : p.W, H = Y ? h : p.H };
    }
}

internal sealed class ShowOnce : Box
{
    private bool _done;

    public override Plan Measure(Ctx c, float w, float h) => _done ? Plan.Empty : base.Measure(c, w, h);

    public override void Draw(Ctx c, float x, float y, float w, float h)
    {
        if (_done)
            return;
        var p = base.Measure(c, w, h);
        base.Draw(c, x, y, w, h);
        _done = p.Fit == Fit.Full;
    }
}

internal sealed class DefaultStyle : Box
{
    public Func<TextStyle, TextStyle> Change;

    public override void Resolve(TextStyle style) => base.Resolve(Change(style));
}

// Ends the page the first time it is reached, and takes no room on the next.
internal sealed class PageBreak : Element
{
    private bool _broken;

    public override Plan Measure(Ctx c, float w, float h) => new(_broken ? Fit.Full : Fit.Partial, 0, 0);

    public override void Draw(Ctx c, float x, float y, float w, float h) => _broken = !_broken;
}

internal sealed class Column : Element
{
    public readonly List<Box> Items = [];
    public float Spacing;
    private int _first;

    protected override IEnumerable<Element> Kids => Items;

    public override Plan Measure(Ctx c, float w, float h) => Walk(c, 0, 0, w, h, false);

    public override void Draw(Ctx c, float x, float y, float w, float h) => Walk(c, x, y, w, h, true);

    private Plan Walk(Ctx c, float x, float y, float w, float h, bool draw)
    {
        float used = 0, width = 0;
        for (var i = _first; i < Items.Count; i++)
        {
            var top = i > _first ? used + Spacing : used;
            // Clamped, so an empty item or a page break still fits after an item that took all the room.
            var p = Items[i].Measure(c, w, Math.Max(h - top, 0));
            if (p.Fit == Fit.Wrap)
            {
                var some = i > _first;
                if (draw)
                    _first = i;
                return some ? new(Fit.Partial, width, used) : Plan.Wrap;
            }
            if (draw)
                Items[i].Draw(c, x, y + top, w, p.H);
            used = top + p.H;
            width = Math.Max(width, p.W);
            if (p.Fit == Fit.Partial)
            {
                if (draw)
                    _first = i;
                return new(Fit.Partial, width, used);
            }
        }
        if (draw)
            _first = 0;
        return new(Fit.Full, width, used);
    }
}

// Items of a constant width, of their own width (auto) or sharing what is left (relative).
internal sealed class Row : Element
{
    public enum Kind { Constant, Relative, Auto }

    public readonly List<(Kind Kind, float Size, Box Box)> Items = [];
    private bool[] _done;

    protected override IEnumerable<Element> Kids => Items.Select(i => i.Box);

    private float[] Widths(Ctx c, float w, float h)
    {
        var widths = new float[Items.Count];
        float left = w, relative = 0;
        for (var i = 0; i < Items.Count; i++)
        {
            if (Items[i].Kind == Kind.Constant)
                left -= widths[i] = Items[i].Size;
            else if (Items[i].Kind == Kind.Relative)
                relative += Items[i].Size;
        }
        for (var i = 0; i < Items.Count; i++)
        {
            if (Items[i].Kind != Kind.Auto)
                continue;
            var p = Items[i].Box.Measure(c, Math.Max(left, 0), h);
            left -= widths[i] = p.Fit == Fit.Wrap ? 0 : p.W;
        }
        for (var i = 0; i < Items.Count; i++)
        {
            if (Items[i].Kind == Kind.Relative)
                widths[i] = relative > 0 ? Math.Max(left, 0) * Items[i].Size / relative : 0;
        }
        return widths;
    }

    public override Plan Measure(Ctx c, float w, float h)
    {
        var widths = Widths(c, w, h);
        var plan = new Plan(Fit.Full, widths.Sum(), 0);
        for (var i = 0; i < Items.Count; i++)
        {
            if (_done?[i] == true)
                continue;
            var p = Items[i].Box.Measure(c, widths[i], h);
            if (p.Fit == Fit.Wrap)
                return Plan.Wrap;
            plan = plan with { H = Math.Max(plan.H, p.H), Fit = p.Fit == Fit.Partial ? Fit.Partial : plan.Fit };
        }
        return plan;
    }

    public override void Draw(Ctx c, float x, float y, float w, float h)
    {
        var widths = Widths(c, w, h);
        _done ??= new bool[Items.Count];
        var all = true;
        for (var i = 0; i < Items.Count; i++)
        {
            if (!_done[i])
            {
                var p = Items[i].Box.Measure(c, widths[i], h);
                Items[i].Box.Draw(c, x, y, widths[i], h);
                _done[i] = p.Fit == Fit.Full;
                all &= _done[i];
            }
            x += widths[i];
        }
        if (all)
            _done = null;
    }
}

internal sealed class Cell : Box, ITableCellContainer
{
    public uint Row, Col, RowSpan = 1, ColSpan = 1;
}

// Cells go where they are told or into the next free place, left to right; a page may end between two rows
// that no cell spans, and the header rows are drawn again on each page.
internal sealed class Table : Element
{
    public readonly List<(bool Relative, float Size)> Columns = [];
    public readonly List<Cell> Head = [], Body = [];
    private int _first, _headRows, _bodyRows = -1;
    private (float W, float H, float[] Heights) _cache;

    protected override IEnumerable<Element> Kids => Head.Concat(Body);

    private int Place(List<Cell> cells)
    {
        var n = Columns.Count;
        var taken = new HashSet<(int, int)>();
        int row = 0, col = 0, rows = 0;
        bool Free(int r, int c0, int span)
        {
            for (var c = c0; c < c0 + span; c++)
                if (taken.Contains((r, c)))
                    return false;
            return true;
        }
        foreach (var cell in cells)
        {
            int r, c, span = (int)Math.Clamp(cell.ColSpan, 1, n);
            if (cell.Col > 0)
            {
                c = Math.Min((int)cell.Col - 1, n - 1);
                span = Math.Min(span, n - c);
                r = cell.Row > 0 ? (int)cell.Row - 1 : c < col ? row + 1 : row;
                if (cell.Row == 0)
                    while (!Free(r, c, span))
                        r++;
            }
            else
            {
                if (cell.Row > 0 && cell.Row - 1 > row)
                    (row, col) = ((int)cell.Row - 1, 0);
                while (col + span > n || !Free(row, col, span))
                    if (++col + span > n)
                        (row, col) = (row + 1, 0);
                (r, c) = (row, col);
            }
            for (var i = r; i < r + Math.Max(cell.RowSpan, 1); i++)
                for (var j = c; j < c + span; j++)
                    taken.Add((i, j));
            (cell.Row, cell.Col, cell.ColSpan) = ((uint)r + 1, (uint)c + 1, (uint)span);
            (row, col) = (r, c + span);
            rows = Math.Max(rows, r + (int)Math.Max(cell.RowSpan, 1));
        }
        return rows;
    }

    private float[] Lefts(float w)
    {
        float fixedW = Columns.Where(k => !k.Relative).Sum(k => k.Size), relative = Columns.Where(k => k.Relative).Sum(k => k.Size);
        var lefts = new float[Columns.Count + 1];
        for (var i = 0; i < Columns.Count; i++)
            lefts[i + 1] = lefts[i] + (Columns[i].Relative ? Math.Max(w - fixedW, 0) * Columns[i].Size / relative : Columns[i].Size);
        return lefts;
    }

    private static float Width(Cell cell, float[] lefts) => lefts[cell.Col - 1 + cell.ColSpan] - lefts[cell.Col - 1];

    // Row heights: the tallest one-row cell, then the rows a taller spanning cell covers grown evenly; a cell
    // that does not fit in h makes its rows endless.
    private static float[] Heights(Ctx c, List<Cell> cells, int rows, float[] lefts, float h)
    {
        var heights = new float[rows];
        foreach (var cell in cells.OrderBy(k => k.RowSpan))
        {
            var p = cell.Measure(c, Width(cell, lefts), h);
            var need = p.Fit == Fit.Full ? p.H : float.PositiveInfinity;
            int top = (int)cell.Row - 1, last = Math.Min(top + (int)Math.Max(cell.RowSpan, 1), rows) - 1;
            var have = 0f;
            for (var r = top; r <= last; r++)
                have += heights[r];
            for (var r = top; need > have && r <= last; r++)
                heights[r] += (need - have) / (last - top + 1);
        }
        return heights;
    }

    public override Plan Measure(Ctx c, float w, float h) => Walk(c, 0, 0, w, h, false);

    public override void Draw(Ctx c, float x, float y, float w, float h) => Walk(c, x, y, w, h, true);

    private Plan Walk(Ctx c, float x, float y, float w, float h, bool draw)
    {
        if (Columns.Count == 0)
            return Plan.Empty;
        if (_bodyRows < 0)
            (_headRows, _bodyRows) = (Place(Head), Place(Body));
        var lefts = Lefts(w);
        var headHeights = Heights(c, Head, _headRows, lefts, h);
        var headH = headHeights.Sum();
        if (headH > h + Eps)
            return Plan.Wrap;
        if (_cache.Heights == null || _cache.W != w || _cache.H != h - headH)
            _cache = (w, h - headH, Heights(c, [.. Body.Where(k => !_drawn.Contains(k))], _bodyRows, lefts, h - headH));
        var heights = _cache.Heights;
        var open = new int[_bodyRows + 1];
        foreach (var cell in Body)
            for (var r = (int)cell.Row; r < cell.Row - 1 + cell.RowSpan && r < _bodyRows; r++)
                open[r]++;
        float used = headH, total = headH;
        var end = _first;
        for (var r = _first; r < _bodyRows; r++)
        {
            total += heights[r];
            if (total > h + Eps)
                break;
            if (open[r + 1] == 0)
                (end, used) = (r + 1, total);
        }
        var width = Columns.Any(k => k.Relative) ? w : lefts[^1];
        if (end == _first && _first < _bodyRows)
            return Split(c, x, y, w, h, draw, lefts, headHeights, headH, width);
        if (draw)
        {
            void Put(Cell cell, float[] rowHeights, int from, float top)
            {
                var r = (int)cell.Row - 1;
                var cellY = top + rowHeights[from..r].Sum();
                var cellH = rowHeights[r..Math.Min(r + (int)Math.Max(cell.RowSpan, 1), rowHeights.Length)].Sum();
                cell.Draw(c, x + lefts[cell.Col - 1], cellY, Width(cell, lefts), cellH);
            }
            foreach (var cell in Head)
                Put(cell, headHeights, 0, y);
            foreach (var cell in Body.Where(k => k.Row - 1 >= _first && k.Row - 1 < end && !_drawn.Contains(k)))
                Put(cell, heights, _first, y + headH);
            _first = end >= _bodyRows ? 0 : end;
            _drawn.Clear();
            _cache = default;
        }
        return new(end >= _bodyRows ? Fit.Full : Fit.Partial, width, used);
    }

    private readonly HashSet<Cell> _drawn = [];

    // A row taller than the room left on an empty page is split, as QuestPDF does: its one-row cells draw what
    // fits and go on on the next page, where the cells already drawn in full stay empty.
    private Plan Split(Ctx c, float x, float y, float w, float h, bool draw, float[] lefts, float[] headHeights, float headH, float width)
    {
        var cells = Body.Where(k => k.Row - 1 == _first && !_drawn.Contains(k)).ToList();
        if (cells.Count == 0 || cells.Any(k => k.RowSpan > 1 || k.Measure(c, Width(k, lefts), h - headH).Fit == Fit.Wrap))
            return Plan.Wrap;
        if (draw)
        {
            foreach (var cell in Head)
            {
                var r = (int)cell.Row - 1;
                cell.Draw(c, x + lefts[cell.Col - 1], y + headHeights[..r].Sum(), Width(cell, lefts), headHeights[r..Math.Min(r + (int)Math.Max(cell.RowSpan, 1), headHeights.Length)].Sum());
            }
            foreach (var cell in cells)
            {
                if (cell.Measure(c, Width(cell, lefts), h - headH).Fit == Fit.Full)
                    _drawn.Add(cell);
                cell.Draw(c, x + lefts[cell.Col - 1], y + headH, Width(cell, lefts), h - headH);
            }
            _cache = default;
        }
        return new(Fit.Partial, width, h);
    }
}

internal sealed class ImageBox : Element
{
    public byte[] Data;

    public override Plan Measure(Ctx c, float w, float h)
    {
        var image = Renderer.Image(c, Data);
        var scale = Math.Min(w / image.PixelWidth, h / image.PixelHeight);
        return scale > 0 ? new(Fit.Full, image.PixelWidth * scale, image.PixelHeight * scale) : Plan.Wrap;
    }

    public override void Draw(Ctx c, float x, float y, float w, float h)
    {
        var p = Measure(c, w, h);
        if (p.Fit == Fit.Full)
            c.G.DrawImage(Renderer.Image(c, Data), x, y, p.W, p.H);
    }
}

internal sealed class Line : Element
{
    public float Thickness;
    public string Color = Helpers.Colors.Black;
    public float[] Dash;

    public override Plan Measure(Ctx c, float w, float h) => Thickness > h + Eps ? Plan.Wrap : new(Fit.Full, w, Thickness);

    public override void Draw(Ctx c, float x, float y, float w, float h)
    {
        var pen = new XPen(Ctx.Color(Color), Thickness);
        if (Dash is { Length: > 0 })
        {
            pen.DashStyle = XDashStyle.Custom;
            pen.DashPattern = [.. Dash.Select(d => (double)d / Thickness)];
        }
        c.G.DrawLine(pen, x, y + Thickness / 2, x + w, y + Thickness / 2);
    }
}
