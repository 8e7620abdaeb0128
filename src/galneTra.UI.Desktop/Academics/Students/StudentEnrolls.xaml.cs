/*
 * Loads a student's enrollment history into the _main_three control and shows loading progress in
 * a status indicator. Refresh stores the id, stops on an empty id, and passes the history request
 * to App.Run with hooks that set Busy before loading and EmptyResult or Idle afterwards.
 * Double-clicking the title reloads using the last stored id.
 */
using System.Threading.Tasks;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.WPF;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Admissions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels;

namespace galneTra.UI.Desktop.Academics.Students;

/// <summary>
///     Interaction logic for StudentEnrolls.xaml
/// </summary>
public partial class StudentEnrolls : UserControl
{
    private Id _studentId;
    
    public StudentEnrolls()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
    }

    internal async Task Refresh(Id studentId)
    {
        // The id is stored before the empty check, so a later title double-click repeats with this
        // same id, even an empty one.
        _studentId = studentId;

        if (_studentId.IsEmpty)
        {
            return;
        }

        App.Run<AchievementModel>(_main_three, () => App.Get<EnrollmentClient>().History(_studentId),
            callback: _ => _state.UxState = UxState.Idle,
            predicate: _ =>
            {
                // The predicate always returns true, so the load always goes ahead; it is only
                // used to switch to Busy first.
                _state.UxState = UxState.Busy;
                return true;
            },
            finished: _ =>
            {
                // For example, a history with zero items shows EmptyResult instead of an empty
                // list.
                _state.UxState = _main_three.Items.Count == 0 ? UxState.EmptyResult : UxState.Idle;
                _main_three.OpenFirstItem();
            });
    }
    
    private async void ViewTitle_OnOnDoubleClick()
    {
        await Refresh(_studentId);
    }
}
