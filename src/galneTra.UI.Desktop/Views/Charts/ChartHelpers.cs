/*
 * Builds a LabelVisual chart title from caller text, keeping title styling in one place.
 */
using LiveChartsCore.Drawing;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using SkiaSharp;

namespace galneTra.UI.Desktop.Views.Charts;

public static class ChartHelpers
{
    public static LabelVisual MakeTitle(string title)
    {
        // Each call creates a new label and paint, so charts never share one title instance.
        return new LabelVisual
        {
            Text = title,
            TextSize = 12,
            Padding = new Padding { Top = 10 },
            Paint = new SolidColorPaint(SKColors.DarkSlateGray)
        };
    }
}
