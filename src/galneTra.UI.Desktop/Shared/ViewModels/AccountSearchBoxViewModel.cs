/*
 * Runs an account search through the given searchable and then fills in each result's details with
 * one extra lookup per result. The search is scoped to the workspace organization and school,
 * returns at most six items and is ordered by the R.Due resource value. When the search completes,
 * the details command starts, and its subscription is tied to _subscribes. Changes to SearchText
 * reach the search only through a one-second throttle on the main-thread scheduler.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Reactive.Disposables;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public sealed class AccountSearchBoxViewModel : ReactiveListView<SearchModel, AccountModel, AccountClient>
{
    /// <summary>
    ///     Search word
    /// </summary>
    private string? _searchText;

    public AccountSearchBoxViewModel(ISearchable searchable, string? searchText = null)
    {
        Title = R.Search;
        _searchText = searchText;
        // Items are fetched one after another. When a lookup returns null, every listed field is
        // cleared and State falls back to its default.
        var fetchDetailsCommand = ReactiveCommand.CreateFromTask(async () =>
        {
            foreach (var item in Items)
            {
                try
                {
                    var details = await searchable.GetItemAsync(item.Id).ConfigureAwait(false);

                    item.Name = details?.Name;
                    item.Title = details?.Title;
                    item.SubTitle = details?.SubTitle;
                    item.Description = details?.Description;
                    item.IconId = details?.IconId;
                    item.Entity = details?.Entity;
                    item.Link = details?.Link;
                    item.Color = details?.Color;
                    item.Quantity = details?.Quantity;
                    item.Badge = details?.Badge;
                    item.Selected = details?.Selected;
                    item.State = details?.State ?? default;
                }
                catch (Exception sender)
                {
                    galneTra.Academics.WPF.Shared.Logging.WpfLogger.Log(sender);
                }
            }
        });

        Command = Of(
            () => searchable.Search(
                e => e.Set(App.Settings.Workspace.Account.OrganizationId),
                e => e.Set(App.Settings.Workspace.SchoolId),
                e => e.Search = _searchText,
                e => e.Take = 6,
                e => e.OrderBy = R.Due
            ), onCompleted: () => fetchDetailsCommand.Execute().Subscribe().DisposeWith(_subscribes));


        // WhenAnyValue also emits the starting text, so a first search runs about a second after
        // construction. Only the last value of a burst of typing invokes the command.
        this.WhenAnyValue(e => e.SearchText).Throttle(TimeSpan.FromMilliseconds(1000), RxSchedulers.MainThreadScheduler)
            .Select(_ => Unit.Default).InvokeCommand(Command);
    }

    /// <summary>
    ///     Search word
    /// </summary>
    public string? SearchText
    {
        get => _searchText;
        // Setting the same text again raises nothing, so it does not trigger another search.
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }
}
