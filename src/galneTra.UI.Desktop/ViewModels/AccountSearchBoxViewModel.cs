/*
 * Searches the accounts of the signed-in school as SearchText changes and returns at most seven
 * results. The constructor sets the field directly, so a null searchText replaces the empty-string
 * initializer without raising a change.
 */
using galneTra.Platform.Models.Security.Definition;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.Geo.Standard;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.Platform.Standard.Models.Jobs;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class AccountSearchBoxViewModel : ReactiveListView<SearchModel, SearchModel>
{
    public AccountSearchBoxViewModel(ISearchable searchable,
        string? searchText = null)
    {
       
        Title = Lang.Search;
        _searchText = searchText;
        
        Command = Of(() =>  searchable.Search((App.Settings.Account as CreateAccountForm)!.SchoolId, e =>
        {
            e.Search = _searchText;
        }, e =>
        {
            e.Take = 7;
        }));
        
        // WhenAnyValue also emits the current value, so besides Refresh a search runs one second
        // after construction. While the user types, only the value left after a one-second pause
        // runs the command.
        this.WhenAnyValue(e => e.SearchText).Throttle(TimeSpan.FromMilliseconds(1000), RxApp.MainThreadScheduler)
            .Select(_ => default(Unit)).InvokeCommand(Command);
        Refresh();
    }

    private string? _searchText = string.Empty;
    public string? SearchText 
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }
}
