/*
 * Code-behind for a view that holds a staff id and a date range as generated observable
 * properties. Whenever any of them changes, and once at construction, it pushes all three to
 * _operation_view, and Refresh is passed straight to that element.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.WPF.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using ReactiveUI;
using System.Windows.Controls;
using galneTra.Academics.Scheduling;

namespace galneTra.UI.Desktop.Platform.Accounts;

[ObservableObject]
public partial class AuditView : UserControl, IView, IRefresh
{
    public AuditView()
    {
        InitializeComponent();

        galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackPageView(this);
        this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn)
            .Subscribe(_ =>
            {
                _operation_view.StaffId = _staffId;
                _operation_view.StartOn = _startOn;
                _operation_view.EndsOn = _endsOn;
            }); }

    public void Refresh()
    {
        _operation_view.Refresh();
    }

    /// <summary>
    /// By default the range runs from midnight seven days ago to DateTime.Today.EndOfDay().
    /// </summary>
    [ObservableProperty] 
    private Id _staffId; [ObservableProperty] private DateTime _startOn = DateTime.Today.AddDays(-7); [ObservableProperty] private DateTime _endsOn = DateTime.Today.EndOfDay();
}
