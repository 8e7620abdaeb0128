/*
 * Hosts the student search and the list behind _installs; picking a student forwards its id, and
 * Refresh, also run from the constructor, queues a reload of the _students source on the
 * dispatcher.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Platform.Finances;

public partial class SchoolFeesView : UserControl, IRefresh
{
    public SchoolFeesView()
    {
        InitializeComponent();
        this.TrackPageView();
        Refresh();
    }

    private void StudentsSearchBox_OnSelectionChanged(object? sender, SearchModel? item)
    {
        // A cleared selection passes null.
        _installs.StudentId = item?.Id;
    }

    public void Refresh()
    {
        Dispatcher.InvokeAsync(() =>
        {
            _students.Set(App.Get<StudentClient>(), Lang.Balance);
        });
    }
}
