/*
 * Shows how many audit entries one staff member has in a date range: all actions, then additions,
 * updates and deletions. Command runs the four counts one after another and stores each as a
 * display string. It fires on its own once Staff, StartOn and EndsOn are all set, and any
 * exception switches the card to its error state.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public sealed class AuditCardViewModel : ReactiveModelView
{
    private DateTime _endsOn;
    private StaffModel _staff;
    private DateTime _startOn;
    private string _countActivities;
    private string _countAdds;
    private string _countEdits;
    private string _countDeletes;

    public AuditCardViewModel()
    {
        Title = R.User_Activities;
        Command = ReactiveCommand.CreateFromTask(async () =>
        {
            // The end bound is EndsOn plus one day, so the last selected day counts in full: an
            // EndsOn at midnight of day 3 sends midnight of day 4. This uses Staff?.Id because
            // Command can also run without the filter that checks Staff.
            var activitiesCount = await App.GetOrDefault<AuditClient>().Count(e => e.StaffId = Staff?.Id, e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn.AddDays(1));
            // Each count is shown as soon as it arrives. If a later count throws, the ones already
            // set stay on screen beside the error.
            ActivitiesCount = activitiesCount.ToString();

            var addsCount = await App.GetOrDefault<AuditClient>().Count(e => e.StaffId = Staff?.Id,
                e => e.Action = EntityAction.Added, e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn.AddDays(1));
            AddsCount = addsCount.ToString();

            var editsCount = await App.GetOrDefault<AuditClient>().Count(e => e.StaffId = Staff?.Id,
                e => e.Action = EntityAction.Update, e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn.AddDays(1));
            EditsCount = editsCount.ToString();

            var deletesCount = await App.GetOrDefault<AuditClient>().Count(e => e.StaffId = Staff?.Id,
                e => e.Action = EntityAction.Delete, e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn.AddDays(1));
            DeletesCount = deletesCount.ToString();
        });

        // Only the message text is kept, and UxState is not reset here when a later run succeeds.
        Command.ThrownExceptions.Subscribe(e =>
        {
            UxState = UxState.Error;
            ErrorText = e.Message;
        });

        // Here DistinctUntilChanged runs before Throttle, so a change that is quickly undone can
        // still reach the command after the 500 ms pause.
        this.WhenAnyValue(e => e.Staff, e => e.StartOn, e => e.EndsOn)
            .Where(e => e.Item1 != null && e.Item2 != default && e.Item3 != default)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public StaffModel Staff
    {
        get => _staff;
        set => this.RaiseAndSetIfChanged(ref _staff, value);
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

    public string ActivitiesCount
    {
        get => _countActivities;
        set => this.RaiseAndSetIfChanged(ref _countActivities, value);
    }
    public string AddsCount
    {
        get => _countAdds;
        set => this.RaiseAndSetIfChanged(ref _countAdds, value);
    }
    public string EditsCount
    {
        get => _countEdits;
        set => this.RaiseAndSetIfChanged(ref _countEdits, value);
    }
    public string DeletesCount
    {
        get => _countDeletes;
        set => this.RaiseAndSetIfChanged(ref _countDeletes, value);
    }
}
