/*
 * Builds a LiveCharts title visual that draws the given text at size 12 in dark slate gray, with
 * 10 units of padding on one side.
 */
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public static class ChartHelpers
{
	public static DrawnLabelVisual MakeTitle(string title) => new(new LabelGeometry
	{
		Text = title,
		TextSize = 12,
		Padding = new(0, 10, 0, 0),
		Paint = new SolidColorPaint(SkiaSharp.SKColors.DarkSlateGray),
	});
}
