/*
 * Lists audit entries for one staff member over a date range and fetches them again whenever the
 * staff member or either date changes. The three properties feed two streams: one gates Command,
 * and the other executes it once the values settle.
 */
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using MahApps.Metro.Controls;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Control;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;
using Splat;

namespace galneTra.UI.Desktop.ViewModels;

public class LogsViewmodel : ReactiveListView<HierarchicalModel>, IViewModel
{
    private DateTime _endsOn;
    private Id _staffId;
    private DateTime _startOn;

    public LogsViewmodel(AccountClient client)
    {
        Title = Lang.Logs;

        Command = Of(() =>
        {
            var auditClient = App.GetOrDefault<AuditClient>();
            // One day is added to EndsOn so the range covers that whole day: an end date at
            // midnight becomes midnight of the next day.
            return auditClient
                .Audits(this._staffId,
                    this.StartOn,
                    this.EndsOn.AddDays(1));
        },
        this.WhenAnyValue(
                    x=>
                        x.StaffId,
                        x=>x.StartOn,
                        x=>x.EndsOn)
            .Select(e =>
            {
                // A fetch needs a staff member and both dates. Otherwise the command is disabled
                // and UxState is reset to Default.
                if (!e.Item1.IsEmpty && e.Item2 != default && e.Item3 != default)
                    return true;

                UxState = UxState.Default;
                return false;
            }));

        this.WhenAnyValue(
                x =>
                    x.StaffId,
                x => x.StartOn,
                x => x.EndsOn)
            .Throttle(
                TimeSpan.FromMilliseconds(500),
                RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public Id StaffId
    {
        get => this._staffId;
        set => this
            .RaiseAndSetIfChanged(
                ref this._staffId,
                value);
    }

    public DateTime StartOn
    {
        get => this._startOn;
        set => this
            .RaiseAndSetIfChanged(
                ref this._startOn,
                value);
    }

    public DateTime EndsOn
    {
        get => this._endsOn;
        set => this
            .RaiseAndSetIfChanged(
                ref this._endsOn,
                value);
    }
}
