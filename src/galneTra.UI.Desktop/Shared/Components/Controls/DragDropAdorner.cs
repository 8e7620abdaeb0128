/*
 * Draws a semi-transparent snapshot of a dragged element over the adorned element and moves it to
 * each pointer position that `UpdatePosition` passes in. The constructor captures the image once,
 * so later changes to the source do not show in the ghost.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Take positions in the adorned element's coordinates.
/// </summary>
internal sealed class DragDropAdorner : Adorner
{
	#region FIELDS
	private readonly Brush _brush;

	private readonly Size _size;

	/// <summary>
	/// The pointer's distance from the source's top-left corner. For example, a start of (50,30)
	/// over a source at (40,20) gives (10,10), so the grabbed point stays under the pointer.
	/// </summary>
	private readonly Vector _grabOffset;

	private Point _offset;
	#endregion



	#region INITIALIZATION
	public DragDropAdorner(UIElement adornedElement, UIElement sourceElement, Point startOffset) : base(adornedElement)
	{
		// Hit testing is off so the ghost does not catch mouse input or drop targets under the
		// pointer.
		IsHitTestVisible = false;
		_size = new Size(sourceElement.RenderSize.Width, sourceElement.RenderSize.Height);
		_offset = startOffset;

		try
		{
			Point position = sourceElement.TranslatePoint(new Point(0.0, 0.0), adornedElement);
			_grabOffset = new Vector(startOffset.X - position.X, startOffset.Y - position.Y);
		}
		catch
		{
			// If translation throws, the ghost is centred on the pointer instead.
			_grabOffset = new Vector(_size.Width / 2.0, _size.Height / 2.0);
		}

		DpiScale dpi = VisualTreeHelper.GetDpi(sourceElement);

		// Use ceiling, not truncation: 1.25 px would round to 1px with (int) cast
		int width = checked((int)Math.Ceiling(_size.Width * dpi.DpiScaleX));
		// `checked` makes an oversized element throw `OverflowException` instead of wrapping. For
		// example, 101 px at a 1.25 scale gives 126.25, which becomes 127.
		int height = checked((int)Math.Ceiling(_size.Height * dpi.DpiScaleY));

		if (width <= 0 || height <= 0)
		{
			// A zero-size source gives an invisible brush and no bitmap, because a bitmap cannot
			// be zero pixels wide.
			_brush = Brushes.Transparent;
			return;
		}

		// The bitmap uses device pixels and the source's DPI, so the snapshot stays sharp on
		// scaled displays.
		var bmp = new RenderTargetBitmap( width, height, dpi.PixelsPerInchX, dpi.PixelsPerInchY, PixelFormats.Pbgra32);

		var visual = new DrawingVisual();

		using (DrawingContext ctx = visual.RenderOpen())
		{
			ctx.DrawRectangle(new VisualBrush(sourceElement), null, new Rect(_size));
		}

		bmp.Render(visual);
		// Freezing makes the bitmap and brush read-only, so they can be reused for every redraw.
		bmp.Freeze();

		_brush = new ImageBrush(bmp) { Opacity = 0.85 };
		_brush.Freeze();
	}
	#endregion



	#region CONFIGURATION

	public void UpdatePosition(Point position)
	{
		_offset = position;
		InvalidateVisual();
	}

	#endregion



	#region OVERRIDES
	protected override void OnRender(DrawingContext drawingContext)
	{
		// For example, pointer (120,80) with a grab offset of (10,10) draws the ghost with its
		// top-left corner at (110,70).
		Rect bounds = new (_offset.X - _grabOffset.X, _offset.Y - _grabOffset.Y, _size.Width, _size.Height);

		// Clip to match the source element's corner radius so the ghost
		// doesn't show a square corner outside the rounded border
		drawingContext.PushClip(new RectangleGeometry(bounds, radiusX: 4, radiusY: 4));
		drawingContext.DrawRectangle(_brush, null, bounds);
		drawingContext.Pop();
	}
	#endregion
}
