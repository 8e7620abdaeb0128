/*
 * Loads the module spaces and their permissions for one staff member through PermissionClient and
 * adds each returned model to Items. When Staff changes to a non-null value, the change is
 * deduplicated and throttled by 500 ms on the main-thread scheduler, and then the load command
 * runs. When the load completes, an empty result marks the screen as empty and OnLoaded notifies
 * the view.
 */
using System;
using galneTra.Platform.ViewModels.Hr.Staffs;
using ReactiveUI;
using System.Linq;
using galneTra.App.Sdk.Security;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using static galneTra.UI.Desktop.Shared.ViewModels.Extensions;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Platform.Staffs;

/// <inheritdoc />
public class PermissionsViewModel : ReactiveListView<ModuleSpace, PermissionModel, PermissionClient>
{
    private StaffModel _staff;
    private bool _isActivated;

    public PermissionsViewModel()
    {
        Title = R.Access_Control;

        Command = Of(() =>
        {
            return App.Get<PermissionClient>().Modules(_ =>
            {
                // Reads _staff when the request is built, so it uses the staff current when the
                // command runs, not when the model was constructed.
                _.StaffId = _staff?.Id;
            });
        }, null, model =>
        {
            Items.Add(model);
        }, () =>
        {
            // An empty result switches the UX state to Empty; a non-empty result leaves the state
            // unchanged.
            IsNotActivated = !Items.Any();
            if (IsNotActivated)
            {
                UxState = UxState.Empty;
            }

            // Raised after every completed load, empty or not.
            OnLoaded?.Invoke(this, EventArgs.Empty);
        });

        // Staff changes that come within 500 ms of each other collapse to the last one.
        // DistinctUntilChanged runs before the throttle, so A, B, A in quick succession still
        // emits A once.
        this.WhenAnyValue(e => e.Staff)
            .Where(e => e != null)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(ReactiveCommand.Create(() =>
            {
                Command.Execute().Subscribe();
            }));
    }

    public StaffModel Staff
    {
        get => _staff;
        set => this.RaiseAndSetIfChanged(ref _staff, value);
    }

    public bool IsNotActivated
    {
        get => _isActivated;
        set => this.RaiseAndSetIfChanged(ref _isActivated, value);
    }

    public EventHandler OnLoaded { get; set; }

    public override void Refresh()
    {
        base.Refresh();
    }

    public void Update(PermissionModel privilege)
    {
    }
}
