/*
 * Loads the school's departments with their staff and refetches about one second after the search
 * text stops changing. The fetch passes the current search text and school id. Each returned
 * department goes through MapPrivileges before it is added to Items.
 */
using galneTra.App.Sdk.Hr;
using galneTra.Platform;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr;
using galneTra.UI.Desktop.ViewModels.Enums;
using ReactiveUI;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.ViewModels;

public class StaffsViewModel : ReactiveListView<DepartmentModel>
{
    private Id _accountId;
    private string? _searchText;

    public StaffsViewModel(StaffClient staffClient)
    {
        Title = Lang.Staffs;
        // The guard stream re-runs whenever SearchText changes but checks only the school id. With
        // no school selected, it sets UxState to Check and yields false.
        Command = Of(() => staffClient.Departments(App.Settings.Account.SchoolId, args => args.Search = SearchText),
            this.WhenAnyValue(e => e.SearchText).Select((_) =>
            {
                if (App.Settings.Account.SchoolId != Id.Empty)
                    return true;
                UxState = UxState.Check;
                return false;
            })
            , item => Items.Add(this.MapPrivileges(item)));

        this.WhenAnyValue(e => e.SearchText)
            .Throttle(TimeSpan.FromMilliseconds(1000), RxApp.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public string? SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }

    public Id AccountId
    {
        get => _accountId;
        set => this.RaiseAndSetIfChanged(ref _accountId, value);
    }
}
