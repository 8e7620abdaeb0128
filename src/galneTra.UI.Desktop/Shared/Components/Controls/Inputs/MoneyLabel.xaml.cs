/*
 * Displays a money amount as a user control whose Value and Currency properties are bound by its
 * markup through the root element's DataContext, which the constructor sets to the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Components.Controls.Inputs;

public partial class MoneyLabel : UserControl, IComponentConnector
{
    /// <summary>
    /// The default is written as 0.0 because it must be a double to match the registered type.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(double), typeof(MoneyLabel), new PropertyMetadata(0.0));

    public static readonly DependencyProperty CurrencyProperty =
        DependencyProperty.Register(nameof(Currency), typeof(string), typeof(MoneyLabel));

    public MoneyLabel()
    {
        InitializeComponent();
        _layout_root.DataContext = this;
    }

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public string Currency
    {
        get => (string)GetValue(CurrencyProperty);
        set => SetValue(CurrencyProperty, value);
    }
}
