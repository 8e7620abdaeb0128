/*
 * A control that holds one Error object in its Value dependency property for its XAML to display.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Models;

namespace galneTra.UI.Desktop.Components
{
  /// <summary>
  /// Interaction logic for ErrorView.xaml
  /// </summary>
  public partial class ErrorView : UserControl
  {
    public ErrorView()
    {
      InitializeComponent();
      // Only the inner _view points at the control, so its bindings read Value while the control
      // itself still inherits its parent's DataContext.
      _view.DataContext = this;
    }

    public Error Value
    {
      get { return (Error)GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
    }

    // Using a DependencyProperty as the backing store for Value.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(Error), typeof(ErrorView), new PropertyMetadata(null));
  }
}
