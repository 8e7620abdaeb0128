/*
 * Loads one staff member's access entries into Items and checks whether that staff member's
 * account is active, exposing the inverse as IsNotActivated for the activate button. Setting Staff
 * starts both. Update merges a single server answer back into the loaded areas.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.UI.Desktop.ViewModels;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Accounts;

/// <summary>
/// PrivilegesViewModel
/// </summary>
public class PrivilegesViewModel : ReactiveListView<SpaceModel, PrivilegeModel>
{
    /// <summary>
    /// check activated
    /// </summary>
    private readonly ReactiveCommand<Unit, bool> _checkActivated;

    private bool _isNotActivated = false;

    private StaffModel? _staff;

    public PrivilegesViewModel()
    {
        Title = Platform.Geo.Standard.Lang.Access_Control;

        Command = Of(() => App.GetOrDefault<PrivilegeClient>().All(_staff?.Id), null, model =>
        {
            Items.Add(model);
        });

        _checkActivated = ReactiveCommand.CreateFromTask<bool>(() => App.GetOrDefault<AccountClient>().IsAccountActive(_staff?.AccountId!));

        _checkActivated.Subscribe(e =>
        {
            IsNotActivated = !e;
        });

        // A failed check sets UxState to Error with the exception's message and leaves
        // IsNotActivated as it was.
        _checkActivated.ThrownExceptions.Subscribe(e =>
        {
            UxState = UxState.Error;

            ErrorText = e.Message;
        });

        // Only non-null, changed staff values pass, and the throttle waits for 500 ms with no new
        // value, so setting Staff several times in quick succession loads only the last one.
        this.WhenAnyValue(e => e.Staff).Where(e => e != null).DistinctUntilChanged().Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler).Select(_ => Unit.Default).InvokeCommand(ReactiveCommand.Create(() =>
        {
            Command.Execute(Unit.Default).Subscribe();

            _checkActivated.Execute().Subscribe();
        }));
    }

    public StaffModel Staff
    {
        set => this.RaiseAndSetIfChanged(ref _staff, value);
        // Returns null until a staff member has been set, despite the non-nullable type.
        get => _staff!;
    }

    public bool IsNotActivated
    {
        set => this.RaiseAndSetIfChanged(ref _isNotActivated, value);
        get => _isNotActivated;
    }

    // <inheritdoc />
    protected internal override void Refresh()
    {
        _checkActivated.Execute().Subscribe();

        base.Refresh();
    }

    /// <summary>
    /// update
    /// </summary>
    /// <param name="privilege"></param>
    public void Update(PrivilegeModel? privilege)
    {
        try
        {
            if (privilege is null)
            {
                return;
            }

            // Example: for an answer whose Entity is X, every area gets the answer's Id copied onto
            // its X records, and the area named X also gets CanRead set. Any exception is swallowed.
            foreach (SpaceModel model in Items)
            {
                if (string.Equals(model.Space.ToString(), privilege.Entity.ToString(), StringComparison.Ordinal))
                {
                    model.CanRead = privilege.CanRead;
                }

                foreach (PrivilegeModel privilege1 in model.Privileges)
                {
                    if (privilege1.Entity == privilege.Entity)
                    {
                        privilege1.Id = privilege.Id;
                    }
                }
            }
        }
        catch
        {
            // ignored
        }
    }
}
