/*
 * WPF user control for a student's accounting card. Its constructor builds its own view model from
 * the invoice and payment clients that App.Get returns, and sets it as the DataContext. A
 * DataContextChanged handler copies each new DataContext into the ViewModel dependency property.
 * StudentId and Refresh are passed on to that view model.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Finances;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Extensions;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.Students
{
    public partial class AccountingCard : UserControl, IViewFor<AccountingCardViewModels>
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(AccountingCardViewModels), typeof(AccountingCard));

        public AccountingCard()
        {
            InitializeComponent();
            WpfLogger.TrackPageView<AccountingCard>(this);
            // The handler is attached before DataContext is assigned below, so that assignment
            // also fills ViewModel; a DataContext of any other type leaves ViewModel null.
            DataContextChanged += (_, _) =>
            {
                ViewModel = DataContext as AccountingCardViewModels;
            };
            DataContext = new AccountingCardViewModels(App.Get<InvoiceClient>(), App.Get<PaymentClient>());
        }

        public Id StudentId
        {
            // With no view model, the getter reports Id.Empty instead of throwing.
            get => ViewModel?.StudentId ?? Id.Empty;
            // While ViewModel is null, the assigned id is dropped and is not kept for later.
            set { if (ViewModel != null) ViewModel.StudentId = value; }
        }

        public void Refresh() => ViewModel?.Refresh();

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of any other type makes this cast throw.
            set => ViewModel = (AccountingCardViewModels)value;
        }

        public AccountingCardViewModels ViewModel
        {
            get => (AccountingCardViewModels)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
    }
}
