/*
 * Renders an amount followed by a currency text as two runs of one text block.
 */
using System.Windows;

namespace galneTra.UI.Desktop.Components.Inputs
{
    public partial class MoneyLabel
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double), typeof(MoneyLabel), new PropertyMetadata(0d));

        public static readonly DependencyProperty CurrencyProperty =
            DependencyProperty.Register(nameof(Currency), typeof(string), typeof(MoneyLabel), new PropertyMetadata(default));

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

        public MoneyLabel()
        {
            InitializeComponent();
            // Both runs bind one-way, so the label only displays these values and never writes
            // them back.
            _layout_root.DataContext = this;
        }
    }
}
