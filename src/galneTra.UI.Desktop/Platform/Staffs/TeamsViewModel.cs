/*
 * Loads the modules a staff member has permissions in, one item at a time, through
 * PermissionClient, using that staff member's Id. A change to a non-null Staff runs the load
 * command once 500 ms pass with no further change. If the load returns no module, the view model
 * switches to the activation state. In every case it then raises OnLoaded, which TeamsView uses to
 * open the first item.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Platform.Standard;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.App.Sdk.Security;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Privileges;
using ReactiveUI;

namespace galneTra.UI.Desktop.Platform.Staffs;

public class TeamsViewModel : ReactiveListView<ModuleSpace, PermissionModel, PermissionClient>
{
    private StaffModel _staff;

    public TeamsViewModel()
    {
        Title = Lang.Teams;
        Command = Of(() => App.Get<PermissionClient>().Modules(e =>
        {
            e.StaffId = _staff?.Id;
        }),
            onItem: model =>
            {
                // A module that arrives with null Permissions gets an empty list, so TeamsView can
                // add to it later.
                model.Permissions ??= [];
                Items.Add(model);
            }, onCompleted: () =>
            {
                // An empty result marks the view model as not activated and switches UxState to
                // Activation; any module clears the flag.
                if (Items.Any() is false)
                {
                    IsNotActivated = true;
                    UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Activation;
                }
                else
                {
                    IsNotActivated = false;
                }

                OnLoaded?.Invoke(this, EventArgs.Empty);
            });

        // DistinctUntilChanged drops the same reference set again. Throttle waits 500 ms without a
        // new value, so setting Staff twice in quick succession runs the load only once, for the
        // last value.
        this.WhenAnyValue(e => e.Staff)
            .Where(e => e != null)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(ReactiveCommand.Create(() => Command.Execute().Subscribe()));
    }

    public StaffModel Staff
    {
        get => _staff;
        set => this.RaiseAndSetIfChanged(ref _staff, value);
    }

    public bool IsNotActivated
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    /// <summary>
    /// Raised after each load completes, whether or not any module arrived.
    /// </summary>
    public EventHandler OnLoaded { get; set; }

    public override void Refresh()
    {
        base.Refresh();
    }
    public void Update(PermissionModel privilege)
    {
	    
    }
}
