/*
 * A busy indicator whose XAML binds to its own IsBusy flag and Color brush through the layout
 * root's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace galneTra.UI.Desktop.Components
{
  /// <summary>
  /// Interaction logic for FlatMaterialProgress.xaml
  /// </summary>
  public partial class FlatMaterialProgress : UserControl
  {
    public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(FlatMaterialProgress), new PropertyMetadata(default(bool)));

    /// <summary>
    /// Color defaults to the shared white brush from Brushes, so a host that sets nothing gets
    /// white.
    /// </summary>
    public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color), typeof(Brush), typeof(FlatMaterialProgress), new PropertyMetadata(Brushes.White));

    public FlatMaterialProgress()
    {
      InitializeComponent();
      _layout_root.DataContext = this;
    }

    public bool IsBusy
    {
      get => (bool) GetValue(IsBusyProperty);
      set => SetValue(IsBusyProperty, value);
    }

    public Brush Color
    {
      get => (Brush) GetValue(ColorProperty);
      set => SetValue(ColorProperty, value);
    }
  }
}
