/*
 * Loads the areas and privileges granted to the selected staff member into the list and checks
 * whether their account is active, then runs both again each time a non-null staff member is set.
 * Refresh repeats the activation check and then the base refresh. Update copies an edited
 * privilege's read flag and id back onto the loaded items.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using ReactiveUI;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Hr.Staffs.Forms;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.UI.Desktop.ViewModels;

namespace galneTra.UI.Desktop.Views.Staffs;

public class PrivilegesViewModel : ReactiveListView<SpaceModel, PrivilegeModel>
{
    private readonly ReactiveCommand<Unit, bool> _checkActivated;

    public PrivilegesViewModel()
    {
        Title = Lang.Access_Control;
        Command = Of(() => App.GetOrDefault<PrivilegeClient>().All(_staff?.Id), model => Items.Add(model));
        _checkActivated = ReactiveCommand.CreateFromTask(() => App.GetOrDefault<AccountClient>().IsAccountActive(_staff?.AccountId));
        // Inverts the result, so an inactive account sets IsNotActivated to true.
        _checkActivated.Subscribe(e => IsNotActivated = !e);
        _checkActivated.ThrownExceptions.Subscribe(e => (UxState, ErrorText) = (UxState.Error, e.Message));
        // DistinctUntilChanged skips reassigning the same staff member, and the 500 ms throttle
        // means that quickly switching staff members triggers loading only for the last one.
        this.WhenAnyValue(e => e.Staff).Where(e => e != null)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(ReactiveCommand.Create(() =>
            {
                Command.Execute(Unit.Default).Subscribe();
                _checkActivated.Execute().Subscribe();
            }));
    }

    private bool _isNotActivated;
    private StaffModel _staff;

    public StaffModel Staff
    {
        get => _staff;
        set => this.RaiseAndSetIfChanged(ref _staff, value);
    }

    public bool IsNotActivated
    {
        get => _isNotActivated;
        set => this.RaiseAndSetIfChanged(ref _isNotActivated, value);
    }

    public override void Refresh()
    {
        _checkActivated.Execute().Subscribe();
        base.Refresh();
    }

    public void Update(PrivilegeModel privilege)
    {
        try
        {
            if (privilege == null)
            {
                return;
            }

            foreach (var item in Items)
            {
                // A match at the area level also sets the read flag. Every sub-privilege with the
                // same entity, across all areas, receives the privilege's id.
                if (string.Equals(item.Space.ToString(), privilege.Entity.ToString(), StringComparison.Ordinal))
                {
                    item.CanRead = privilege.CanRead;
                }

                foreach (var subItem in item.Privileges)
                {
                    if (subItem.Entity == privilege.Entity)
                    {
                        subItem.Id = privilege.Id!;
                    }
                }
            }
        }
        catch { }
    }
}
