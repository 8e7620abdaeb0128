/*
 * A virtualizing panel that lays equally sized items out in rows that wrap at the available width,
 * creating containers only for rows that overlap the viewport and scrolling itself through
 * IScrollInfo. Each measure pass records the viewport and samples the item size once from the
 * first container. It then derives columns, rows and extent, clamps the offset, removes containers
 * outside the visible index range and generates the missing ones in item order. Arrange relies on
 * that order: child i is placed as item _firstVisibleIndex + i. Scroll calls only change the
 * offset and request a new measure, which is what regenerates the children.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public sealed class VirtualizingWrapPanel : VirtualizingPanel, IScrollInfo
{
    /// <summary>
    /// Changing either size property clears the size cache and requests a new measure, so the next
    /// pass samples and pads the item size again.
    /// </summary>
    public static readonly DependencyProperty ItemWidthProperty = DependencyProperty
        .Register(
            nameof(ItemWidth),
            typeof(double),
            typeof(VirtualizingWrapPanel),
            new FrameworkPropertyMetadata(
                250.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure,
                OnItemSizePropertyChanged));

    public static readonly DependencyProperty ItemHeightProperty = DependencyProperty
        .Register(
            nameof(ItemHeight),
            typeof(double),
            typeof(VirtualizingWrapPanel),
            new FrameworkPropertyMetadata(
                135.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure,
                OnItemSizePropertyChanged));

    /// <summary>
    /// One line scrolls 16 units, and a vertical wheel notch scrolls three lines (48), while a
    /// horizontal wheel notch scrolls a single line.
    /// </summary>
    private const double _scrollLineAmount = 16;
    /// <summary>
    /// Added to both sampled dimensions so neighbouring items leave room for drop shadows, e.g. a
    /// 250 by 135 item takes a 258 by 143 cell.
    /// </summary>
    private const double _shadowPadding = 8;

    private Point _offset;
    private int _firstVisibleIndex;
    private int _lastVisibleIndex;
    /// <summary>
    /// Compared with the current count in each measure pass to detect when the item list changed
    /// size.
    /// </summary>
    private int _previousItemCount;
    private int _itemCount;
    /// <summary>
    /// When false, the next EnsureItemSize call samples a container again; it is cleared by size
    /// property changes and when the list becomes empty.
    /// </summary>
    private bool _itemSizeCached;
    private Size _extent = new(0, 0);
    private Size _viewport = new(0, 0);

    private double _cachedItemWidth = 250;
    private double _cachedItemHeight = 135;

    public VirtualizingWrapPanel()
    {
        // Clipping is disabled so item shadows can draw past the panel's edges, and the panel
        // itself does not take keyboard focus.
        ClipToBounds = false;
        Focusable = false;
    }

    private static void OnItemSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var panel = (VirtualizingWrapPanel)d;
        panel._itemSizeCached = false;
    }

    public double ItemWidth
    {
        get => (double)GetValue(ItemWidthProperty);
        set => SetValue(ItemWidthProperty, value);
    }
    public double ItemHeight
    {
        get => (double)GetValue(ItemHeightProperty);
        set => SetValue(ItemHeightProperty, value);
    }

    public ScrollViewer? ScrollOwner { get; set; }
    public bool CanHorizontallyScroll { get; set; }
    public bool CanVerticallyScroll { get; set; }
    public double HorizontalOffset => _offset.X;
    public double VerticalOffset => _offset.Y;
    public double ExtentHeight => _extent.Height;
    public double ExtentWidth => _extent.Width;
    public double ViewportHeight => _viewport.Height;
    public double ViewportWidth => _viewport.Width;

    public void LineUp() => SetVerticalOffset(VerticalOffset - _scrollLineAmount);
    public void LineDown() => SetVerticalOffset(VerticalOffset + _scrollLineAmount);
    public void LineLeft() => SetHorizontalOffset(HorizontalOffset - _scrollLineAmount);
    public void LineRight() => SetHorizontalOffset(HorizontalOffset + _scrollLineAmount);
    public void PageUp() => SetVerticalOffset(VerticalOffset - ViewportHeight);
    public void PageDown() => SetVerticalOffset(VerticalOffset + ViewportHeight);
    public void PageLeft() => SetHorizontalOffset(HorizontalOffset - ViewportWidth);
    public void PageRight() => SetHorizontalOffset(HorizontalOffset + ViewportWidth);
    public void MouseWheelUp() => SetVerticalOffset(VerticalOffset - _scrollLineAmount * 3);
    public void MouseWheelDown() => SetVerticalOffset(VerticalOffset + _scrollLineAmount * 3);
    public void MouseWheelLeft() => SetHorizontalOffset(HorizontalOffset - _scrollLineAmount);
    public void MouseWheelRight() => SetHorizontalOffset(HorizontalOffset + _scrollLineAmount);

    public void SetHorizontalOffset(double offset)
    {
        // Clamps into [0, extent minus viewport], or to 0 when the content fits; for example, with
        // an extent of 572 and a viewport of 300, a request of 400 becomes 272.
        offset = ExtentWidth <= ViewportWidth ? 0 : Math.Max(0, Math.Min(offset, ExtentWidth - ViewportWidth));
        // The tolerance skips a new measure and scroll bar update when the change is only
        // floating-point noise.
        if (Math.Abs(offset - _offset.X) > 0.0001)
        {
            _offset.X = offset;
            InvalidateMeasure();
            ScrollOwner?.InvalidateScrollInfo();
        }
    }

    public void SetVerticalOffset(double offset)
    {
        offset = ExtentHeight <= ViewportHeight ? 0 : Math.Max(0, Math.Min(offset, ExtentHeight - ViewportHeight));
        if (Math.Abs(offset - _offset.Y) > 0.0001)
        {
            _offset.Y = offset;
            InvalidateMeasure();
            ScrollOwner?.InvalidateScrollInfo();
        }
    }

    public Rect MakeVisible(Visual visual, Rect rectangle)
    {
        // Fast path: compute wrap-panel child index from visual (avoid full TransformToAncestor which is expensive and can cascade)
        if (visual is FrameworkElement fe)
        {
            // Try to find index of this visual among internal children by identity without costly LINQ
            int childIndex = -1;
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                // The child's item index is derived from its position among the realized children,
                // which holds because the measure pass keeps those children in item order starting
                // at _firstVisibleIndex.
                if (ReferenceEquals(InternalChildren[i], fe)) { childIndex = _firstVisibleIndex + i; break; }
            }

            if (childIndex >= 0 && _cachedItemHeight > 0)
            {
                // Compute position within the wrapped grid
                var columns = Math.Max(1, (int)(ViewportWidth / _cachedItemWidth));
                // With 3 columns and a cell height of 143, item 10 lies in row 3, so its top is at
                // 429.
                var row = childIndex / columns;

                // Desired scroll so that item top is at viewport top when possible
                double itemTopInContent = row * _cachedItemHeight;

                if (itemTopInContent < _offset.Y)
                {
                    SetVerticalOffset(itemTopInContent);
                }
                else if (itemTopInContent + _cachedItemHeight > _offset.Y + ViewportHeight)
                {
                    // Scrolls just enough to bring the bottom edge into view: a top of 429, a cell
                    // height of 143 and a viewport of 300 give an offset of 272.
                    SetVerticalOffset(itemTopInContent + _cachedItemHeight - ViewportHeight);
                }

                // Return an estimated rect in panel coordinates for the caller context
                return new Rect(0, itemTopInContent - _offset.Y, _cachedItemWidth, _cachedItemHeight);
            }
        }

        // Fallback: transform the rectangle into panel coordinates
        try
        {
            // TransformToAncestor throws when the visual is not a descendant of this panel; the
            // catch below then leaves the offset unchanged and the original rectangle is returned.
            var point = visual.TransformToAncestor(this).Transform(rectangle.Location);
            // Only the vertical offset is adjusted here
            double newOffset = _offset.Y;
            // A negative y means the target starts above the viewport, so the offset moves up by
            // that amount; a target past the bottom moves the offset down by its overflow.
            if (point.Y < 0) newOffset = _offset.Y + point.Y;
            else if (point.Y + rectangle.Height > _viewport.Height)
                newOffset = _offset.Y + point.Y + rectangle.Height - _viewport.Height;
            SetVerticalOffset(newOffset);
        }
        catch
        {
            // ignore
        }

        return rectangle;
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        // The viewport is recorded before anything else so that the offset clamping and the scroll
        // bar updates in this pass use the current size.
        UpdateScrollInfo(availableSize);

        var generator = ItemContainerGenerator;
        var itemsControl = ItemsControl.GetItemsOwner(this);
        if (itemsControl == null || generator == null)
        {
            _extent = new Size(0, 0);
            return availableSize;
        }

        _itemCount = itemsControl.Items.Count;
        if (_itemCount != _previousItemCount)
        {
            _previousItemCount = _itemCount;
            // When the list becomes empty, scrolling resets to the top and the size cache is
            // cleared, so the next non-empty list is sampled again.
            if (_itemCount == 0)
            {
                _offset.Y = 0;
                _itemSizeCached = false;
            }
        }

        if (_itemCount == 0)
        {
            _extent = new Size(0, 0);
            return availableSize;
        }

        EnsureItemSize(itemsControl);

        // For example, a width of 800 with 258-wide cells gives 3 columns; 10 items then need 4
        // rows, so the extent is 774 by 572; at least one column is kept even when the panel is
        // narrower than one cell.
        int columns = Math.Max(1, (int)(availableSize.Width / _cachedItemWidth));
        int totalRows = (int)Math.Ceiling((double)_itemCount / columns);
        double totalHeight = totalRows * _cachedItemHeight;

        _extent = new Size(columns * _cachedItemWidth, totalHeight);
        // Pulls the offset back when the content has shrunk below the current scroll position,
        // such as after items were removed or the panel grew taller.
        if (_offset.Y > Math.Max(0, totalHeight - availableSize.Height))
        {
            _offset.Y = Math.Max(0, totalHeight - availableSize.Height);
        }

        int firstRow = (int)(_offset.Y / _cachedItemHeight);
        // The +1 adds the partially visible row: at offset 0 with a height of 300 and 143-high
        // rows, rows 0 to 2 are realized, giving the index range [0, 9), and the end is capped at
        // the item count.
        int lastRow = (int)((_offset.Y + availableSize.Height) / _cachedItemHeight) + 1;
        _firstVisibleIndex = firstRow * columns;
        _lastVisibleIndex = Math.Min(_itemCount, lastRow * columns);

        // Containers outside the new range are released before generation, so the remaining
        // children are exactly the realized items within the range, still in item order.
        CleanUpItems(_firstVisibleIndex, _lastVisibleIndex);

        var startPos = generator.GeneratorPositionFromIndex(_firstVisibleIndex);
        // An offset of 0 means this item already has a container at child index startPos.Index;
        // otherwise new containers are inserted just after the nearest realized item before it.
        int childIndex = startPos.Offset == 0 ? startPos.Index : startPos.Index + 1;
        // Passing true lets the generator hand back containers that already exist, reported with
        // newlyRealized false, so they are measured again rather than added twice.
        using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
        {
            for (int i = _firstVisibleIndex; i < _lastVisibleIndex; i++)
            {
                if (generator.GenerateNext(out bool newlyRealized) is UIElement child)
                {
                    if (newlyRealized)
                    {
                        // New containers are inserted at their ordered position, not simply
                        // appended, because arrange and MakeVisible map child positions to item
                        // indexes.
                        if (childIndex >= InternalChildren.Count)
                            AddInternalChild(child);
                        else
                            InsertInternalChild(childIndex, child);
                        generator.PrepareItemContainer(child);
                        if (child is FrameworkElement fe)
                        {
                            fe.ClipToBounds = false;
                            // A margin left at all zeros gets right and bottom spacing of 4, which
                            // matches the 4 units that arrange takes off each cell.
                            if (fe.Margin == default)
                            {
                                fe.Margin = new Thickness(0, 0, 4, 4);
                            }
                        }
                    }
                    else if (child is FrameworkElement fe)
                    {
                        // Ensure existing children also allow shadow overflow — fixes edge clipping
                        fe.ClipToBounds = false;
                    }
                    // Every realized child is measured at the full padded cell size, whether it is
                    // new or reused.
                    child.Measure(new Size(_cachedItemWidth, _cachedItemHeight));
                    childIndex++;
                }
            }
        }

        // Sent after the extent and offset are final so the owning ScrollViewer reads consistent
        // values.
        ScrollOwner?.InvalidateScrollInfo();
        return availableSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        if (InternalChildren.Count == 0)
        {
            return finalSize;
        }

        // If the cache was cleared without a new measure, the size is sampled here; should
        // sampling throw, the raw property sizes plus padding are used so the layout can still
        // proceed.
        if (!_itemSizeCached)
        {
            try
            {
                EnsureItemSize(ItemsControl.GetItemsOwner(this));
            }
            catch
            {
                _cachedItemWidth = ItemWidth + _shadowPadding;
                _cachedItemHeight = ItemHeight + _shadowPadding;
                _itemSizeCached = true;
            }
        }

        // Columns are derived from the arrange width in the same way as in measure, so positions
        // agree with the extent when both passes receive the same width.
        int columns = Math.Max(1, (int)(finalSize.Width / _cachedItemWidth));

        for (int i = 0; i < InternalChildren.Count; i++)
        {
            var child = InternalChildren[i];
            int itemIndex = _firstVisibleIndex + i;
            int row = itemIndex / columns;
            int col = itemIndex % columns;

            double x = col * _cachedItemWidth;
            // The y position is the row's top in content coordinates minus the vertical offset;
            // the horizontal offset is not applied here.
            double y = (row * _cachedItemHeight) - _offset.Y;
            // Allow children's shadows/margins to overlap into padding area rather than being clipped
            double w = Math.Max(0, _cachedItemWidth - 4);
            double h = Math.Max(0, _cachedItemHeight - 4);

            var rect = new Rect(x, y, w, h);
            child.Arrange(rect);
        }

        return finalSize;
    }

    private void UpdateScrollInfo(Size availableSize)
    {
        _viewport = availableSize;
        ScrollOwner?.InvalidateScrollInfo();
    }

    private void EnsureItemSize(ItemsControl? itemsControl)
    {
        if (_itemSizeCached)
        {
            return;
        }

        double itemWidth = ItemWidth;
        double itemHeight = ItemHeight;

        // Without an owner or items, the ItemWidth and ItemHeight property values are used as they
        // stand.
        if (itemsControl != null)
        {
            var items = itemsControl.Items;
            if (items != null && items.Count > 0)
            {
                var generator = ItemContainerGenerator;
                // Returning here leaves the cache unset and the earlier cached sizes in place, so
                // sampling is tried again in a later pass.
                if (generator == null)
                {
                    return;
                }

                int sampleIndex = 0;
                try
                {
                    var posSample = generator.GeneratorPositionFromIndex(sampleIndex);
                    using (generator.StartAt(posSample, GeneratorDirection.Forward, true))
                    {
                        if (generator.GenerateNext(out bool isNew) is UIElement testContainer)
                        {
                            bool tempAdded = false;
                            try
                            {
                                if (isNew)
                                {
                                    // A freshly generated sample container is appended to the
                                    // children and prepared only for measuring, then taken out
                                    // again in the finally block.
                                    AddInternalChild(testContainer);
                                    generator.PrepareItemContainer(testContainer);
                                    tempAdded = true;
                                }
                                else if (testContainer is FrameworkElement existingFe)
                                {
                                    existingFe.ClipToBounds = false;
                                }

                                // Measuring with unlimited space yields the container's natural
                                // size, which then becomes the size of every cell.
                                testContainer.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                                var measured = testContainer.DesiredSize;
                                // Include the container margin in sampled sizes
                                if (testContainer is FrameworkElement measuredFe)
                                {
                                    var margin = measuredFe.Margin;
                                    // The margin is added because DesiredSize excludes it, e.g. a
                                    // 250 by 135 container with margin 0,0,4,4 samples as 254 by
                                    // 139, then 262 by 147 after padding.
                                    measured = new Size(measured.Width + margin.Left + margin.Right, measured.Height + margin.Top + margin.Bottom);
                                }
                                // Only finite, positive measurements replace the property values,
                                // so an empty or collapsed sample does not produce a zero-sized
                                // cell.
                                if (!double.IsNaN(measured.Width) && !double.IsInfinity(measured.Width) && measured.Width > 0)
                                    itemWidth = measured.Width;
                                if (!double.IsNaN(measured.Height) && !double.IsInfinity(measured.Height) && measured.Height > 0)
                                    itemHeight = measured.Height;
                            }
                            finally
                            {
                                if (isNew && tempAdded)
                                {
                                    var removePos = generator.GeneratorPositionFromIndex(sampleIndex);
                                    try { generator.Remove(removePos, 1); } catch { }
                                    // The sample was appended, so the last child is the one
                                    // removed; failures from the generator are ignored so that
                                    // this cleanup still runs.
                                    if (InternalChildren.Count > 0) RemoveInternalChildRange(InternalChildren.Count - 1, 1);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // When sampling fails, the error is logged and whatever values were set before
                    // the failure, or the property values, are cached.
                    galneTra.Academics.WPF.Shared.Logging.WpfLogger.Log(ex);
                }
            }
        }

        // The minimum of 1 keeps the column and row divisions in measure, arrange and MakeVisible
        // from dividing by zero.
        _cachedItemWidth = Math.Max(1, itemWidth + _shadowPadding);
        _cachedItemHeight = Math.Max(1, itemHeight + _shadowPadding);
        _itemSizeCached = true;
    }

    private void CleanUpItems(int firstIndex, int lastIndex)
    {
        var generator = ItemContainerGenerator;
        if (generator == null)
        {
            return;
        }

        var itemsControl = ItemsControl.GetItemsOwner(this);
        if (itemsControl == null)
        {
            return;
        }

        // In recycling mode, containers outside the range are returned to the generator for reuse
        // rather than discarded.
        var recycling = VirtualizingPanel.GetVirtualizationMode(itemsControl) == VirtualizationMode.Recycling
            ? generator as IRecyclingItemContainerGenerator
            : null;

        try
        {
            // Walks backwards so that removing child i does not shift the positions of the
            // children still to be checked.
            for (int i = InternalChildren.Count - 1; i >= 0; i--)
            {
                // A generator position of (i, 0) names the i-th realized container; its item index
                // is tested against the half-open range [firstIndex, lastIndex).
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                if (itemIndex < firstIndex || itemIndex >= lastIndex)
                {
                    var pos = new GeneratorPosition(i, 0);
                    try
                    {
                        if (recycling != null)
                            recycling.Recycle(pos, 1);
                        else
                            generator.Remove(pos, 1);
                    }
                    catch (Exception ex)
                    {
                        galneTra.Academics.WPF.Shared.Logging.WpfLogger.Log(ex);
                    }
                    // The child is taken off the panel even when the generator call failed, so no
                    // out-of-range container stays arranged.
                    RemoveInternalChildRange(i, 1);
                }
            }
        }
        catch (Exception ex)
        {
            galneTra.Academics.WPF.Shared.Logging.WpfLogger.Log(ex);
        }
    }
}
