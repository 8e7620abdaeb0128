/*
 * Loads payment transactions for one bank account between two dates, starting from seven days ago
 * through the end of today. Changes to the account or either date are filtered, throttled and
 * deduplicated, then run the list command, whose fetch reads the current property values. The
 * command's executing flag drives the loading, loaded or default state.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using galneTra.App.Sdk.ApiResources;
using galneTra.App.Sdk.Finances;
using MahApps.Metro.Controls.Dialogs;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.UI.Desktop.ViewModels;
using ReactiveUI;
using System.Reactive.Linq;
using System.Windows.Controls;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reactive;
using System.Windows;

namespace galneTra.UI.Desktop.Views.Finances;

public class TransactionsViewModel : ReactiveListView<PaymentModel>
{
    private Platform.Standard.Models.Indentifier.Id? _bankAccountId;
    private DateTime _startOn, _endsOn;

    public TransactionsViewModel() : base()
    {
        _startOn = DateTime.Today.AddDays(-7);
        // One day ahead minus one tick is the last instant of today, so today's transactions are
        // included.
        _endsOn = DateTime.Today.AddDays(1).AddTicks(-1);

        Title = Platform.Geo.Standard.Lang.Transactions;
        TitleText = Platform.Geo.Standard.Lang.No_Transaction_Found_;
        Command = Of(bag,
            Observable.Select(this.WhenAnyValue(e => e.BankAccountId, e => e.StartOn, e => e.EndsOn), e =>
            {
                // The command can run only with a non-empty account id; otherwise the state is
                // reset to Default as a side effect.
                if (e.Item1?.IsEmpty == false) return true;

                UxState = UxState.Default;
                return false;
            })
        );

        Command.IsExecuting.Subscribe(e =>
        {
            // Loading shows only when no items exist yet, so a reload over existing rows keeps
            // Loaded.
            UxState = e && Items.Any() is false ? UxState.Loading :
                Items.Any() ? UxState.Loaded : UxState.Default;
        });

        // Changes within 100 ms collapse into one run, and an unchanged tuple does not refetch.
        this.WhenAnyValue(e => e.BankAccountId, e => e.StartOn, e => e.EndsOn)
            .Where(e => e.Item1 is not null && e.Item1.Value.IsEmpty is false)
            .Throttle(TimeSpan.FromMilliseconds(100), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(this, e => e.Command);
    }
    public Platform.Standard.Models.Indentifier.Id? BankAccountId
    {
        get => _bankAccountId;
        set => this.RaiseAndSetIfChanged(ref _bankAccountId, value);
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

    /// <summary>
    /// The filters are read when the fetch starts, and at most 30 records come back.
    /// </summary>
    IAsyncEnumerable<PaymentModel> bag() => Get<PaymentClient>().All(App.Settings.Account.SchoolId, false,
        e => e.SchoolId = App.Settings.Account.SchoolId,
        e => e.BankAccountId = BankAccountId,
        e => e.StartOn = StartOn,
        e => e.EndsOn = EndsOn,
        e => e.Take = 30
    );
}
