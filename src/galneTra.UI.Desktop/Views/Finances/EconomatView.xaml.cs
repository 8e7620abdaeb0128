/*
 * Joins the finance overview's panels. The first time the page becomes visible, it wires the
 * student search and connects the transactions card and list, so each updates the other. Student
 * selections and date-range changes from the card are passed on to the matching list.
 */
using galneTra.App.Sdk;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace galneTra.UI.Desktop.Views.Finances;

public partial class EconomatView : Page
{
    private bool _isReady;

    public EconomatView()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        IsVisibleChanged += (_, _) =>
           {
               // _isReady is set only on a change that leaves the page visible, so the wiring
               // below is skipped only after that.
               if (_isReady) return;
               if (IsVisible) _isReady = true;

               _students.Set(App.Get<StudentClient>(), null!);

               // Selecting a bank account on the card filters the transaction list to that
               // account.
               _transactions_card.OnBankAccountChanged += (_, bankAccount) =>
               {
                   _transactions.BankAccount = bankAccount;
               };

               _transactions.OnItemCreated += (_, _) =>
               {
                   // A new transaction refreshes the card, so its totals include the new
                   // transaction.
                   _transactions_card.Refresh();
               };
           };
    }

    private async void StudentsSearchBox_OnSelectionChanged(object sender, Platform.Models.Shared.SearchModel? item)
    {
        // Runs at Background priority; a cleared selection sets StudentId to null.
        await Dispatcher.InvokeAsync(() => _installs.StudentId = item?.Id, DispatcherPriority.Background);
    }

    private void Transactions_card_OnDateSelectionChanged(object sender, EventArgs<Platform.Standard.Models.Indentifier.Id> eventArgs)
    {
        // Copies the card's current range; the event's Id argument is not used.
        _transactions.StartOn = _transactions_card.StartOn;
        _transactions.EndsOn = _transactions_card.EndsOn;
    }
}
