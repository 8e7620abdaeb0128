// Stand-in for package LiveChartsCore.SkiaSharpView.WPF: chart controls that hand their series, axes and title to
// the in-memory charts of LiveChartsCore.SkiaSharpView and show the image they draw, redrawn when the size, a
// property or the series collection changes.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView.SKCharts;
using LiveChartsCore.VisualElements;

namespace LiveChartsCore.SkiaSharpView.WPF;

public abstract class Chart : UserControl
{
    public static readonly DependencyProperty SeriesProperty = Register<IEnumerable<ISeries>>(nameof(Series), typeof(Chart));
    public static readonly DependencyProperty TitleProperty = Register<VisualElement>(nameof(Title), typeof(Chart));

    private readonly Image _image = new();

    protected Chart()
    {
        Content = _image;
        SizeChanged += (_, _) => Redraw();
    }

    public IEnumerable<ISeries> Series { get => (IEnumerable<ISeries>)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }
    public VisualElement Title { get => (VisualElement)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

    protected static DependencyProperty Register<T>(string name, Type owner)
        => DependencyProperty.Register(name, typeof(T), owner, new PropertyMetadata(null, OnChanged));

    protected abstract InMemorySkiaSharpChart Draw(int width, int height);

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var chart = (Chart)d;
        if (e.OldValue is INotifyCollectionChanged old)
            old.CollectionChanged -= chart.OnCollectionChanged;
        if (e.NewValue is INotifyCollectionChanged items)
            items.CollectionChanged += chart.OnCollectionChanged;
        chart.Redraw();
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Dispatcher.InvokeAsync(Redraw);

    /// <summary>
    /// Each redraw paints one still image, so unlike the LiveCharts WPF controls there is no
    /// animation, tooltip, zoom or panning, and a change inside a series' values shows only after
    /// the next size, property or series-collection change.
    /// </summary>
    private void Redraw()
    {
        int width = (int)ActualWidth, height = (int)ActualHeight;
        if (width <= 0 || height <= 0 || Series is null)
            return;

        using var image = Draw(width, height).GetImage();
        using var png = image.Encode();
        var bitmap = new BitmapImage();
        bitmap.BeginInit();
        bitmap.CacheOption = BitmapCacheOption.OnLoad;
        bitmap.StreamSource = png.AsStream();
        bitmap.EndInit();
        bitmap.Freeze();
        _image.Source = bitmap;
    }
}

public class PieChart : Chart
{
    protected override InMemorySkiaSharpChart Draw(int width, int height)
        => new SKPieChart { Width = width, Height = height, Series = Series, Title = Title };
}

public class CartesianChart : Chart
{
    public static readonly DependencyProperty XAxesProperty = Register<IEnumerable<ICartesianAxis>>(nameof(XAxes), typeof(CartesianChart));
    public static readonly DependencyProperty YAxesProperty = Register<IEnumerable<ICartesianAxis>>(nameof(YAxes), typeof(CartesianChart));

    public IEnumerable<ICartesianAxis> XAxes { get => (IEnumerable<ICartesianAxis>)GetValue(XAxesProperty); set => SetValue(XAxesProperty, value); }
    public IEnumerable<ICartesianAxis> YAxes { get => (IEnumerable<ICartesianAxis>)GetValue(YAxesProperty); set => SetValue(YAxesProperty, value); }

    protected override InMemorySkiaSharpChart Draw(int width, int height)
    {
        var chart = new SKCartesianChart { Width = width, Height = height, Series = Series, Title = Title };
        if (XAxes is not null)
            chart.XAxes = XAxes;
        if (YAxes is not null)
            chart.YAxes = YAxes;
        return chart;
    }
}
