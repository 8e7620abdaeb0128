/*
 * Lists the payments of one account book for a date window and offers actions to add an expense or
 * an income, delete a payment, print, and open a transfer. Its TransactionsViewModel is created on
 * the first visibility change, seeded from backing fields. After that the AccountBook, StartOn and
 * EndsOn setters also forward to it. Both add actions prefill a cash form with a zero amount in
 * the workspace currency and the next payment number. The form's callback posts the payment
 * through PaymentClient, refreshes the view model and raises OnItemCreated.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.UI.Desktop.Platform.Finances.Crud;
using galneTra.UI.Desktop.Platform.Finances.Printing;
using MaterialDesignThemes.Wpf;
using ReactiveUI;
using PaymentMethod = galneTra.Platform.ViewModels.Finance.PaymentMethod;
using static galneTra.Platform.Standard.Lang;

namespace galneTra.UI.Desktop.Platform.Finances;

/// <summary>
/// Interaction logic for TransactionsView.xaml
/// </summary>
[SuppressMessage("ReSharper", "UseObjectOrCollectionInitializer")]
[SuppressMessage("ReSharper", "ConvertIfStatementToNullCoalescingAssignment")]
public partial class TransactionsView : UserControl, IViewFor<TransactionsViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register
    (
        nameof(ViewModel), propertyType: typeof(TransactionsViewModel), ownerType: typeof(TransactionsView)
    );

    private bool _isReady;
    private AccountBookModel? _accountBook;
    private DateTime _startOn;
    private DateTime _endsOn;

    public TransactionsView()
    {
        // The default window runs from seven days ago to the last tick of today.
        _startOn = DateTime.Today.AddDays(-7);
        _endsOn = DateTime.Today.AddDays(1).AddTicks(-1);
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        // [user-control-binding]
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as TransactionsViewModel;
        };
        IsVisibleChanged += async (_, _) =>
        {
            // After the first setup, later visibility changes do nothing, so the view model is
            // built only once.
            if (_isReady)
            {
                return;
            }

            if (IsVisible)
            {
                _isReady = true;
            }

            // AccountBook may still be null here, which leaves AccountBookId null.
            DataContext = new TransactionsViewModel
            {
                AccountBookId = AccountBook?.Id,
                StartOn = _startOn,
                EndsOn = _endsOn,
            };
        };
    }

    public event EventHandler<PaymentCreateForm?>? OnItemCreated;

    /// <summary>
    /// These getters return the backing fields, not the view model, so changes made inside the view
    /// model are not seen here.
    /// </summary>
    public AccountBookModel? AccountBook
    {
        get => _accountBook;
        set
        {
            _accountBook = value;
            if (ViewModel != null)
            {
                // Only the book's Id is forwarded; setting a null book clears it.
                ViewModel.AccountBookId = value?.Id;
            }
        }
    }

    public DateTime StartOn
    {
        get => _startOn;
        set
        {
            _startOn = value;
            if (ViewModel != null)
            {
                ViewModel.StartOn = value;
            }
        }
    }

    public DateTime EndsOn
    {
        get => _endsOn;
        set
        {
            _endsOn = value;
            if (ViewModel != null)
            {
                ViewModel.EndsOn = value;
            }
        }
    }

    private async void AddExpense_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // The payment number is fetched before the form opens, so an error from NextNumberAsync
        // escapes this async void handler before any form is shown.
        var context = new PaymentCreateForm
        {
            Method = PaymentMethod.Cash,
            Amount = new()
            {
                Value = decimal.Zero,
                Currency = App.Settings.Workspace.Culture!.Currency,
                Country = App.Settings.Workspace.Culture!.Country,
            },
            PaidOn = DateTime.Now,
            Number = await App.Get<PaymentClient>().NextNumberAsync()
        };

        await App.ShowForm(new AddTransaction(context, title: R.New_Expense, false, excludeIncomes: true), async (_, args) =>
        {
            try
            {
                if (args.Parameter is not PaymentCreateForm context)
                {
                    return;
                }

                // Without an account book, the Id falls back to its default value.
                context.AccountBookId = AccountBook?.Id ?? default;
                // Expenses are stored as negative amounts: an entered 50 is sent as -50.
                context.Amount.Value = -context.Amount.Value;
                try
                {
                    Task.Run(async () => await App.Get<PaymentClient>().AddAsync(context)).Wait();
                }
                catch
                {
                    // On failure the sign is flipped back, so the form again holds the entered 50.
                    // The rethrow passes the error to the outer catch.
                    context.Amount.Value = -context.Amount.Value;
                    throw;
                }
                await Dispatcher.InvokeAsync(() => { ViewModel?.Refresh(); });
            }
            catch (Exception e)
            {
                WpfLogger.Log(e);
                await App.ShowError(e);
                // After a failure the error is logged and shown, and Cancel is called on the
                // form's arguments.
                args.Cancel();
            }
            finally
            {
                // The finally block raises OnItemCreated on every outcome, including failure and
                // the early return. It passes null when the parameter is not a PaymentCreateForm.
                OnItemCreated?.Invoke(sender: this, e: args.Parameter as PaymentCreateForm);
            }
        });
    }

    private async void AddIncome_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        var context = new PaymentCreateForm
        {
            Method = PaymentMethod.Cash,
            Amount = new()
            {
                Value = decimal.Zero,
                Currency = App.Settings.Workspace.Culture!.Currency,
                Country = App.Settings.Workspace.Culture!.Country,
            },
            PaidOn = DateTime.Now,
            Number = await App.Get<PaymentClient>().NextNumberAsync()
        };

        await App.ShowForm(new AddTransaction(context, title: R.New_Income, true, excludeIncomes: false), async (_, args) =>
        {
            try
            {
                if (args.Parameter is not PaymentCreateForm context)
                {
                    return;
                }

                // Incomes keep the amount as entered, so a positive value stays positive.
                context.AccountBookId = AccountBook?.Id ?? default;
                context.Amount = context.Amount;
                Task.Run(async () => await App.Get<PaymentClient>().AddAsync(context)).Wait();

                // Unlike the expense path, this path shows a success message and does not log
                // errors.
                App.ShowSuccess();
                await Dispatcher.InvokeAsync(() => { ViewModel?.Refresh(); });
            }
            catch (Exception e)
            {
                await App.ShowError(e);
                args.Cancel();
            }
            finally
            {
                OnItemCreated?.Invoke(sender: this, e: args.Parameter as PaymentCreateForm);
            }
        });
    }

    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        var model = (sender as MenuItem)?.Parent as ContextMenu;
        var selected = model?.PlacementTarget as FrameworkElement;
        // The payment comes from the DataContext of the element the context menu was opened on;
        // other data, or a payment with an empty Id, ends the handler without asking.
        if (selected?.DataContext is not PaymentModel context || context.Id.IsEmpty)
        {
            return;
        }

        // The delete runs only if the user confirms. On success the list is refreshed; on error
        // the error is shown and the list is left as it is.
        App.Ask(message: string.Format(format: R.Are_you_sure_to_delete__0___, arg0: context.Name), onYes: async () =>
        {
            try
            {
                await App.Get<PaymentClient>()
                    .DeleteByIdAsync(id: context.Id);
                ViewModel?.Refresh();
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        }, yesLabel: Delete.ToUpper()
        );
    }

    private void Printing_OnClick(object? sender, RoutedEventArgs __)
    {
        // The printing form gets the current AccountBook, which may be null.
        App.ShowForm(new PrintingOptions(AccountBook));
    }

    private void Transfer_OnClick(object sender, RoutedEventArgs e)
    {
        App.ShowForm(new Accounting.TransferView(fromAccountBook: _accountBook, toAccountBook: _accountBook),
            () => { ViewModel?.Refresh(); });
    }

    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // Any value that is not a TransactionsViewModel makes the cast throw InvalidCastException.
        set => ViewModel = (TransactionsViewModel)value!;
    }

    public TransactionsViewModel? ViewModel
    {
        get => (TransactionsViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
