/*
 * Page whose back button navigates to a newly created AdminSpace page.
 */
using galneTra.UI.Desktop.Workspaces.Admin;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components;

public partial class PedagogyD : Page
{
	public PedagogyD() => InitializeComponent();

	private void BackBut_OnClick(object sender, RoutedEventArgs a) => App.Navigate(new AdminSpace());
}
