/*
 * Runs the finance screen. A student search sets the student for the installments panel. The
 * transactions card and the transaction list are linked: the card's account book and date range
 * filter the list, and each item created in the list refreshes the card. This linking waits until
 * the first visibility change.
 */
using System.Windows.Threading;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.UI.Desktop.Platform.Accounts;
using galneTra.UI.Desktop.Shared.Extensions;

namespace galneTra.UI.Desktop.Platform.Finances;

public partial class EconomatView
{
    private bool _isReady;

    public EconomatView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<EconomatView>(this);
        IsVisibleChanged += (_, _) =>
        {
            // After the view has been visible once, later visibility changes skip the wiring
            // below.
            if (_isReady) return;
            if (IsVisible)
                _isReady = true;
            
            _students.Set(App.Get<StudentClient>());
            _transactions_card.OnAccountBookChanged += (_, accountBook) =>
                _transactions.AccountBook = accountBook;
            _transactions.OnItemCreated += (_, _) =>
                _transactions_card.Refresh();
        };
    }

    /// <summary>
    /// A cleared selection passes null, which clears the installments' student; the assignment runs
    /// at background dispatcher priority.
    /// </summary>
    private async void StudentsSearchBox_OnSelectionChanged(object sender, SearchModel item) =>
        await Dispatcher.InvokeAsync(() => 
            _installs.StudentId = item?.Id, 
            DispatcherPriority.Background);

    private void Transactions_card_OnDateSelectionChanged(object sender, EventArgs<Id> eventArgs)
    {
        _transactions.StartOn = _transactions_card.StartOn;
        _transactions.EndsOn = _transactions_card.EndsOn;
    }
}
