/*
 * Hosts the student search box and the payments view, and passes the chosen student's id to the
 * payments view; Refresh fills the student list.
 */
using System.Windows.Controls;

using galneTra.App.Sdk.Schools;

using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Views.Finances;

namespace galneTra.UI.Desktop.Views.Finances;

/// <summary>
/// Interaction logic for SchoolFeesView.xaml
/// </summary>
public partial class SchoolFeesView : UserControl,IRefresh
{
	public SchoolFeesView()
	{
		InitializeComponent();
		
		Tracky.TrackPageView(this);
		
		Refresh();
	}

	void StudentsSearchBox_OnSelectionChanged(object sender, SearchModel item)
	{
		// A cleared selection passes null.
		_installs.StudentId = item?.Id;
	}

	public void Refresh()
	{
		// Queued on the dispatcher rather than run inline, so the constructor returns before the
		// list is filled.
		Dispatcher
			.InvokeAsync(() =>
			{
				_students.Set(App.Get<StudentClient>(),
					Platform.Geo.Standard.Lang.Balance);
			});
		
	}
}
