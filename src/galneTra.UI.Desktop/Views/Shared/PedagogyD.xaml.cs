/*
 * Code-behind for a page whose only behaviour is a Back button that navigates to a newly created
 * administration space.
 */
using System.Windows;

namespace galneTra.UI.Desktop.Views.Shared;

/// <summary>
/// Interaction logic for Pedagogy.xaml
/// </summary>
public partial class PedagogyD
{
    public PedagogyD()
    {
        InitializeComponent();
    }

    private void BackBut_OnClick(object sender, RoutedEventArgs e)
    {
        App.Navigate(new Spaces.AdminSpace.AdminSpace());
    }
}
