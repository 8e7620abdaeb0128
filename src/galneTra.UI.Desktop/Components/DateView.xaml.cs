/*
 * A control that holds one DateTime in its Date dependency property for its XAML to display.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Components
{
  /// <summary>
  /// Interaction logic for DateView.xaml
  /// </summary>
  public partial class DateView : UserControl
  {
    public DateView()
    {
      InitializeComponent();
      // The inner _view gets this control as DataContext, so its bindings read Date while the
      // outer DataContext stays the parent's.
      _view.DataContext = this;
    }

    public DateTime Date
    {
      get => (DateTime)GetValue(DateProperty);
      set => SetValue(DateProperty, value);
    }

    // Using a DependencyProperty as the backing store for Date.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(DateTime), typeof(DateView), new PropertyMetadata(default(DateTime)));
  }
}
