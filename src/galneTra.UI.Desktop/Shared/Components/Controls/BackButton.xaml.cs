/*
 * User control whose single button hands its click to App.NavigateBack.
 */
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class BackButton : UserControl
{
	public BackButton() => InitializeComponent();

	private void Back_OnClick(object sender, RoutedEventArgs a)
	{
		App.NavigateBack();
	}
}
