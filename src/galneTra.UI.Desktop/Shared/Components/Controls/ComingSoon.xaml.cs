/*
 * Placeholder page that only loads its XAML and records a page view with the logger.
 */
using galneTra.Academics.WPF.Shared.Logging;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Interaction logic for ComingSoon.xaml
/// </summary>
public partial class ComingSoon : Page
{
	public ComingSoon()
	{
		InitializeComponent();
		WpfLogger.TrackPageView(this);
	}
}
