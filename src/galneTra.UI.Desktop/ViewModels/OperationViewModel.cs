/*
 * Lists staff actions from one of two sources and reloads whenever the staff id or date range
 * settles. The constructor stores the starting filter and builds a command that runs a query with
 * the current field values. A throttled watch over the three properties triggers that command. The
 * command's busy signal then sets the loading, finished or empty state.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Communication.Notifications;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public class OperationViewModel : ReactiveListView<ActionModel>
{
    private Id? _staffId;
    private DateTime _startOn;
    private DateTime _endsOn;

    public OperationViewModel(Id? staffId, DateTime startOn, DateTime endsOn)
    {
        _staffId = staffId;
        _startOn = startOn;
        _endsOn = endsOn;

        Command = Of(() =>
        {
            IGetAll<ActionModel> current;
            // A non-empty staff id reads the audit log; with no staff id, notifications are listed
            // instead.
            if (!_staffId.IsEmpty())
                current = App.Get<AuditClient>();
            else
                current = App.Get<NotificationClient>();

            return current.All(
                e => e.StaffId = _staffId,
                e => ((SearchFilter)e).StartOn = _startOn,
                e => ((SearchFilter)e).EndsOn = _endsOn);
        });

        // Loading is shown only while the command is busy and the list is empty, so rows already
        // loaded stay visible during a refresh.
        Command.IsExecuting
            .Subscribe(e => UxState = e && !Items.Any() ? UxState.Loading
                                : Items.Any() ? UxState.Finished : UxState.Empty);

        // The three values must stay unchanged for 500 ms before a query runs, and a repeat of the
        // same combination is dropped.
        this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public Id? StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
    }

    public DateTime StartOn
    {
        get => _startOn;
        set => this.RaiseAndSetIfChanged(ref _startOn, value);
    }

    public DateTime EndsOn
    {
        get => _endsOn;
        set => this.RaiseAndSetIfChanged(ref _endsOn, value);
    }
}
