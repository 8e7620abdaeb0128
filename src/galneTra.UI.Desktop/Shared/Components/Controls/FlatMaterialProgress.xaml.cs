/*
 * A busy indicator whose markup binds to `IsBusy` and `Color` through the root element's
 * DataContext. By default it is idle and drawn with a white brush, so on a light background the
 * host must set `Color`.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Interaction logic for FlatMaterialProgress.xaml
/// </summary>
public partial class FlatMaterialProgress : UserControl
{
	#region FIELDS
	public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(FlatMaterialProgress), new PropertyMetadata(false));

	/// <summary>
	/// `Brushes.White` is a frozen shared brush, so the default is safe to share between every
	/// instance.
	/// </summary>
	public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color), typeof(Brush), typeof(FlatMaterialProgress), new PropertyMetadata(Brushes.White));
	#endregion

	#region INITIALIZATION
	public FlatMaterialProgress()
	{
		InitializeComponent();
		_layout_root.DataContext = this;
	}
	#endregion



	#region PROPERTIES
	public bool IsBusy
	{
		get => (bool)GetValue(IsBusyProperty);
		set => SetValue(IsBusyProperty, value);
	}

	public Brush Color
	{
		get => (Brush)GetValue(ColorProperty);
		set => SetValue(ColorProperty, value);
	}
	#endregion
}
