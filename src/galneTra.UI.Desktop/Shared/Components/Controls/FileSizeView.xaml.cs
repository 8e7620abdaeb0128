/*
 * Shows an optional size in bytes through the inner view's DataContext. `Value` defaults to null,
 * so "no size" is different from zero bytes.
 */
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Interaction logic for FileSizeView.xaml
/// </summary>
public partial class FileSizeView : UserControl
{
	#region FIELDS
	public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(long?), typeof(FileSizeView), new PropertyMetadata(null));
	#endregion



	#region INITIALIZATION
	public FileSizeView()
	{
		InitializeComponent();
		_view.DataContext = this;
	}
	#endregion



	#region ACCESSORS
	public long? Value
	{
		get => ((long?)GetValue(ValueProperty));
		set => SetValue(ValueProperty, value);
	}
	#endregion
}
