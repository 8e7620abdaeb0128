/*
 * Shows an `Error` model: the markup binds to `Value` through the inner view's DataContext.
 * `Value` is null until the host sets it.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Models;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Interaction logic for ErrorView.xaml
/// </summary>
public partial class ErrorView : UserControl
{
	#region FIELDS

	public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(Error), typeof(ErrorView), new PropertyMetadata(null));
	#endregion



	#region INITIALIZATION
	public ErrorView()
	{
		InitializeComponent();
		_view.DataContext = this;
	}
	#endregion



	#region ACCESSORS
	public Error Value
	{
		get => ((Error)GetValue(ValueProperty));
		set => SetValue(ValueProperty, value);
	}
	#endregion
}
