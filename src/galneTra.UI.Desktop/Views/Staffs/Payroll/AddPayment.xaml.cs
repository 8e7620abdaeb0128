/*
 * Shows a payment form bound to the given payment, hides the reference and number rows when a
 * method that needs no detail is chosen, and saves through the shared Save helper.
 */
using galneTra.UI.Desktop.Components.Base;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.ViewModels.Finances.Payments.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Economat.Enums;

namespace galneTra.UI.Desktop.Views.Staffs.Payroll;

public partial class AddPayment
{
	private GridLength _row1Height;
	private GridLength _row2Height;

	public AddPayment(CreatePaymentForm payment)
	{
		InitializeComponent();
		_row1Height = _row_1.Height;
		_row2Height = _row_2.Height;
		Tracky.TrackPageView(this);
		Title = Lang.Payment;
		_form.DataContext = payment;
	}


	private void _PAY_METHODE_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Returns before the enum cast, which would throw on a null selection.
		if (((ComboBox)e.Source).SelectedValue == null) return;
		// Cash, mobile money and credit card each set both detail rows to zero height; any other
		// method restores the heights the rows had when the form was built.
		switch ((PaymentMethod)((ComboBox)e.Source).SelectedValue)
		{
			case PaymentMethod.CASH:
				_row_1.Height = new GridLength(0);
				_row_2.Height = new GridLength(0);
				break;
			case PaymentMethod.MOBILE_MONEY:
				_row_1.Height = new GridLength(0);
				_row_2.Height = new GridLength(0);
				break;
			case PaymentMethod.CREDIT_CARD:
				_row_1.Height = new GridLength(0);
				_row_2.Height = new GridLength(0);
				break;
			default:
				_row_1.Height = _row1Height;
				_row_2.Height = _row2Height;
				break;
		}
	}

	protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
	{
		await Save<PaymentClient, Platform.ViewModels.Finances.Payments.PaymentModel, CreatePaymentForm,
			Platform.ViewModels.Finances.Payments.Forms.UpdatePaymentForm>(_form);
	}
}
