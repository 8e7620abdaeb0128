/*
 * Shows a key/value pair. Key and Value are string dependency properties, both null by default,
 * that the XAML reaches through the layout root's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Components
{
  /// <summary>
  /// Interaction logic for Indicator.xaml
  /// </summary>
  public partial class Indicator : UserControl
  {
    public static readonly DependencyProperty KeyProperty = DependencyProperty.Register(nameof(Key), typeof(string), typeof(Indicator), new PropertyMetadata( default(string) ));

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(string), typeof(Indicator), new PropertyMetadata( default(string) ));

    public Indicator()
    {
      InitializeComponent();
      // Binding through _layout_root rather than the control keeps the control's inherited
      // DataContext available for bindings the host sets on Key and Value.
      _layout_root.DataContext = this;
    }

    public string Key
    {
      get => (string) GetValue(KeyProperty);
      set => SetValue(KeyProperty, value);
    }

    public string Value
    {
      get => (string) GetValue(ValueProperty);
      set => SetValue(ValueProperty, value);
    }
  }
}
