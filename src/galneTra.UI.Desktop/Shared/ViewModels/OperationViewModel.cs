/*
 * Lists activity entries for a date range, either notifications or the audit trail of one staff
 * member, and keeps the list updated in real time. The load command picks its client on each run
 * from _staffId, but the realtime feed is chosen once in the constructor from the initial staff
 * id. Changes to StaffId, StartOn or EndsOn retrigger the load after a 500 ms pause, and
 * DisposeAsync ends the realtime subscription.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Communication.Notifications;
using galneTra.Platform.ViewModels.Shared.Operations;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class OperationViewModel : ReactiveListView<ActionModel, OperationModel, OperationClient>
{
    private readonly Disposable _realtime;
    private Id? _staffId;
    private DateTime _startOn;
    private DateTime _endsOn;

    public OperationViewModel(Id? staffId, DateTime startOn, DateTime endsOn)
    {
        _staffId = staffId;
        _startOn = startOn;
        _endsOn = endsOn;
        // An empty staff id selects notifications and any other id selects the audit client. Both
        // are cast to IGetAll<ActionModel>, so the same filter lambdas apply. The IsExecuting
        // handler then maps the state: Working while running with an empty list, Found whenever
        // items exist, otherwise Waiting.
        Command = Of(() => (_staffId.IsEmpty()
            ? (IGetAll<ActionModel>)App.Get<NotificationClient>()
            : App.Get<AuditClient>()).All(e => e.StaffId = _staffId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn));

        ((ReactiveCommandBase<Unit, ActionModel>)Command)
            .IsExecuting
            .Subscribe(e => UxState = e && !Items.Any() ? UxState.Working : Items.Any() ? UxState.Found : UxState.Waiting);

        if (_staffId.IsEmpty())
        {
            // Real time messages subscription.
            _realtime = App.On(arg => arg.Id != null && arg.EntityId != null, async arg =>
            {
                // Only the id and action are used, and the notification is re-fetched by id. If
                // that fetch yields null, the event is ignored.
                var (id, _, action) = arg;
                var updatedItem = await Get<NotificationClient>().By(id).NoThrow();
                if (updatedItem == null)
                {
                    return;
                }

                // If the item is already in the list, its ReadOn and Operation are copied from the
                // fetched one. The fetched instance is returned in either case for UpdateItem to
                // use.
                App.UpdateItem(Items, id, updatedItem, action, existing =>
                {
                    if (existing != null)
                    {
                        existing.ReadOn = updatedItem?.ReadOn;
                        existing.Operation = updatedItem?.Operation;
                    }

                    return updatedItem;
                });
            });
        }
        else
        {
            // Real time messages subscription.
            _realtime = App.Subscribe<ActionModel, AuditClient>(Items, arg => arg.Entity == "AuditTrail");
        }

        // Throttle precedes DistinctUntilChanged, so only the settled (staff, start, end) tuple is
        // compared with the previous settled one.
        this
            .WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn)
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand((ReactiveCommandBase<Unit, ActionModel>)Command);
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

    public async ValueTask DisposeAsync()
    {
        // Releases whichever realtime subscription the constructor created.
        if (_realtime != null)
        {
            await _realtime.DisposeAsync();
        }
    }
}
