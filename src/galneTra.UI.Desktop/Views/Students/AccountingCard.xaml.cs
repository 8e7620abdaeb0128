/*
 * Code-behind for a student's finance card. It creates its own view model from the invoice-item
 * and payment clients, then one-way binds that view model's pie series, bar series and axes onto
 * the two charts. StudentId and Refresh simply pass through to the view model.
 */
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using LiveChartsCore;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.WPF;
using ReactiveUI;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Views.Students;

public partial class AccountingCard : UserControl, IViewFor<AccountingCardViewModels>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        "ViewModel", typeof(AccountingCardViewModels), typeof(AccountingCard));

    /// <summary>Initializes a new instance of the <see cref="AccountingCard" /> class.</summary>
    public AccountingCard()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        // Subscribe before assigning DataContext so the next line also sets ViewModel; any
        // DataContext of another type sets it to null.
        DataContextChanged += (_, _) => ViewModel = DataContext as AccountingCardViewModels;
        DataContext = new AccountingCardViewModels(App.Get<InvoiceItemClient>(), App.Get<PaymentClient>());

        this.OneWayBind(ViewModel, e => e.PieChart, v => v._chart.Series);
        this.OneWayBind(ViewModel, e => e.InstallsChart, v => v._bar_chart.Series);
        this.OneWayBind(ViewModel, e => e.XAxes, v => v._bar_chart.XAxes);
        this.OneWayBind(ViewModel, e => e.YAxes, v => v._bar_chart.YAxes);
    }

    /// <summary>Gets or sets the student identifier.</summary>
    /// <value>The identifier.</value>
    public Id StudentId
    {
        // With no view model, reads yield Id.Empty.
        get => ViewModel?.StudentId ?? Id.Empty;
        set
        {
            // A value set while no view model exists is discarded, not kept for later.
            if (ViewModel is not null)
            {
                ViewModel.StudentId = value;
            }
        }
    }

    /// <summary>Refreshes the accounting data.</summary>
    public void Refresh() => ViewModel?.Refresh();

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // Assigning an object of another type throws InvalidCastException.
        set => ViewModel = (AccountingCardViewModels?)value;
    }

    /// <inheritdoc />
    public AccountingCardViewModels? ViewModel
    {
        get => (AccountingCardViewModels?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
