/*
 * A WPF control that shows a Key string and a Value string. Both are dependency properties, and
 * the layout root's DataContext is the control itself, so the XAML binds to them.
 */
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class Indicator: UserControl
{
    public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(Indicator), new(null));

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(Indicator), new(null));
    public string Key
    {
        get => (string)GetValue(KeyProperty);
        set => SetValue(KeyProperty, value);
    }
    public string Value
    {
        get => (string)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public Indicator()
    {
        InitializeComponent();

        _layout_root.DataContext = this;
    }
}
