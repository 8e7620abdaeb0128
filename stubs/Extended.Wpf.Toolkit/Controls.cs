// Stand-in for package Extended.Wpf.Toolkit: BusyIndicator (a content holder) and IntegerUpDown, a text box whose
// text and nullable Value follow each other, never below Minimum.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]

namespace Xceed.Wpf.Toolkit;

public class BusyIndicator : ContentControl;

public class IntegerUpDown : TextBox
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(int?), typeof(IntegerUpDown),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, _) => ((IntegerUpDown)d).ShowValue()));
    public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(int?), typeof(IntegerUpDown));

    public int? Value { get => (int?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public int? Minimum { get => (int?)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        var value = ParseText();
        if (value != Value)
            Value = value;
    }

    private int? ParseText() => int.TryParse(Text, out var number) ? Math.Max(number, Minimum ?? int.MinValue) : null;

    // The text is rewritten only when it does not already stand for Value, so typing is never interrupted.
    private void ShowValue()
    {
        if (ParseText() != Value)
            Text = Value?.ToString() ?? string.Empty;
    }
}
