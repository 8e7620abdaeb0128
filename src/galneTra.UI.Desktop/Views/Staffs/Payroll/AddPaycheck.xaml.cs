/*
 * Loads the staff member, previews their paycheck for today and binds that preview to the form; if
 * the staff member or the preview is missing, the form closes and shows an error. _itemsId holds
 * the ids of ticked salary lines: it starts from the preview, follows checkbox clicks, is rebuilt
 * when the pay date changes, and decides which lines are saved.
 */
using galneTra.UI.Desktop.Components.Base;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Paychecks;
using galneTra.Platform.WPF.Shared.Telemetry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Hr.Paychecks.Forms;
using galneTra.Platform.ViewModels.Hr.Salaries.Forms;

namespace galneTra.UI.Desktop.Views.Staffs.Payroll;

public partial class AddPaycheck : FormBase<AddPaycheck>
{
	private HashSet<Id> _itemsId = [];

	public AddPaycheck(Id staffId)
	{
		InitializeComponent();
		Tracky.TrackPageView(this);
		Dispatcher.InvokeAsync(async () =>
		{
			Title = Lang.Paycheck;
			var v = await App.Get<StaffClient>().ByIdAsync(staffId);
			if (v == null)
			{
				App.CloseForm(this);
				await App.ShowError(Lang.Staff_not_found);
				return;
			}

			var item = await App.Get<PaycheckClient>().Preview(staffId, DateTimeOffset.Now);
			if (item == null)
			{
				App.CloseForm(this);
				await App.ShowError(string.Format(Lang._0__is_paid_today, v.Account.FullName));
				return;
			}
			
			_form.DataContext = item;
			// Starts from the lines the preview already marks as selected.
			_itemsId = item.Salaries.Where(e => e.Selected).Select(e => e.Id).ToHashSet();


			// The picker shows days from the one after the last paycheck, or from the earliest
			// date when there is none, up to today; a last paycheck on the 10th makes the 11th the
			// first day.
			_pay_date.DisplayDateStart = (await App.Get<PaycheckClient>().Last(staffId) ?? DateTimeOffset.MinValue).LocalDateTime.AddDays(1);
			_pay_date.DisplayDateEnd = DateTime.Now;
			_pay_date.SelectedDateChanged += async (a, b) =>
			{
				item = await App.Get<PaycheckClient>().Preview(staffId, _pay_date.SelectedDate.LocalDateTime());
				if (item == null) return;
				// Keeps the name the user already typed across the new preview.
				item.Name = (_form.DataContext as PaycheckModel)?.Name;
				_form.DataContext = item;
				_itemsId.Clear();
				_itemsId = item.Salaries.Where(e => e.Selected).Select(e => e.Id).ToHashSet();
			};
		});
	}


	private void AddItem_OnClick(object sender, RoutedEventArgs e)
	{
		Tracky.TrackClick(this);
		var isChecked = (sender as CheckBox)?.IsChecked;
		// An indeterminate checkbox changes nothing.
		if (isChecked == null) return;
		var vv = (((CheckBox)sender).DataContext as CreateSalaryForm)?.Id;
		if (vv == null) return;
		if (isChecked.Value)
			_itemsId.Add(vv.Value);
		else
			_itemsId.Remove(vv.Value);
	}

	protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
	{
		try
		{
			var v1 = (CreatePaycheckForm)_form.DataContext;
			// Sends a new form with only the salary lines whose id is in _itemsId; on any failure
			// the form stays open and the error is shown.
			await App.Get<PaycheckClient>().AddAsync(new CreatePaycheckForm
			{
				Name = v1.Name, PayDay = v1.PayDay, StaffId = v1.StaffId,
				Salaries =
				[
					.. v1.Salaries.Where(i => _itemsId.Contains(i.Id))
				]
			});

			App.CloseForm(this);
		}
		catch (Exception ex)
		{
			await App.ShowError(ex, true);
		}
	}
}
