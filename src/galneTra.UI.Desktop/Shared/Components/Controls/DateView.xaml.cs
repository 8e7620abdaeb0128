/*
 * Shows a nullable date: the markup binds to `Date` through the inner view's DataContext. `Date`
 * is null by default.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Interaction logic for DateView.xaml
/// </summary>
public partial class DateView : UserControl
{
	#region FIELDS
	public static readonly DependencyProperty DateProperty = DependencyProperty.Register(nameof(Date), typeof(DateTime?), typeof(DateView), new PropertyMetadata(null));
	#endregion



	#region INITIALIZATION
	public DateView()
	{
		InitializeComponent();
		_view.DataContext = this;
		// This sets a local font size of 10. A `FontSize` set on the element in XAML is applied
		// after the constructor and replaces it.
		this.FontSize = 10d;
	}
	#endregion



	#region ACCESSORS
	public DateTime? Date
	{
		get => ((DateTime?)GetValue(DateProperty));
		set => SetValue(DateProperty, value);
	}
	#endregion
}
