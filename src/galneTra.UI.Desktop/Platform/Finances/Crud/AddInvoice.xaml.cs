/*
 * Builds a WPF form for creating or editing an invoice, picking one of three load paths from the
 * constructor arguments: an existing invoice by id, a new invoice for an account book, or a new
 * invoice from a group payment plan. Each path fetches data asynchronously through App.Run and
 * binds the result to _form.DataContext; failed lookups close the form and show an error.
 * Executing the form's command saves it.
 */
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using System;
using System.Windows.Controls;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models;
using Lang = galneTra.Platform.Standard.Lang;
using galneTra.Academics.ViewModels.Resources;
using System.Windows.Input;
using galneTra.Academics.ViewModels;

namespace galneTra.UI.Desktop.Platform.Finances.Crud;

public partial class AddInvoice
{
	public AddInvoice(Id? paymentPlanId = null, Id? accountBookId = null, Id? groupId = null, Id? campaignId = null, Id? idEdit = null)
	{
		InitializeComponent();
		WpfLogger.TrackPageView(this);

		Title = R.Fee;
		Description = R.Invoice_Description;

		// An empty idEdit means create mode; otherwise the existing invoice is loaded for editing.
		if (idEdit.IsEmpty())
		{
			if (!accountBookId.IsEmpty())
			{
				// The lookup only checks that the account book exists; the form is bound below
				// without waiting for it, and a null result later closes the form.
				App.Run(App.Get<AccountBookClient>().ByIdAsync(accountBookId),
				async result =>
				{
					if (result == null)
					{
						App.CloseForm(this);
						await App.ShowError(R.AddFee_Select_a_student);
					}
				});

				_form.DataContext = new InvoiceCreateForm
				{
					AccountBookId = accountBookId.GetValueOrDefault(),
					Amount = new MoneyModel { Value = 0m, Country = App.Settings.Workspace.Culture.Country, Currency = App.Settings.Workspace.Culture.Currency },
					DueOn = DateTime.Now
				};
			}
			else
			{
				App.Run(App.Get<GroupPaymentPlanClient>().Get(paymentPlanId, groupId, campaignId).NoThrow(),
				async invoice =>
				{
					if (invoice == null)
					{
						App.CloseForm(this);
						await App.ShowError(R.AddFee_Select_a_bill);
						return;
					}

					// The invoice is non-null past the check above, so this branch only fires when
					// the plan has no campaign.
					if (invoice?.PaymentPlan.Campaign == null)
					{
						App.CloseForm(this);
						await App.ShowError(string.Format(R.AddFee_Please_select_a_campaign_));
						return;
					}

					// The date picker spans three months either side of the campaign, e.g. a
					// March–June campaign allows December through September.
					_date_due_on.DisplayDateStart = invoice.PaymentPlan.Campaign.StartOn.LocalDateTime().AddMonths(-3);
					_date_due_on.DisplayDateEnd = invoice.PaymentPlan.Campaign.EndsOn.LocalDateTime().AddMonths(3);

					// DueOn defaults to the campaign start when that lies in the future, otherwise
					// to now.
					_form.DataContext = new InvoiceCreateForm
					{
						PaymentPlanId = paymentPlanId,
						Amount = new MoneyModel { Value = 0m, Country = App.Settings.Workspace.Culture.Country, Currency = App.Settings.Workspace.Culture.Currency },
						DueOn = invoice.PaymentPlan.Campaign.StartOn > DateTime.Now ? invoice.PaymentPlan.Campaign.StartOn.LocalDateTime() : DateTime.Now
					}.Reset();
				});
			}
		}
		else
		{
			SubTitle = Lang.Editing;
			App.Run(App.Get<InvoiceClient>().ByIdAsync(idEdit), result =>
			{
				_form.DataContext = result.Reset();
			});
		}
	}

	protected async override void Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// Save receives the bound form and persists its current DataContext.
		await Save(_form);
	}
}
