/*
 * Builds a new paycheck for one staff member from a server preview and lets the user choose which
 * salaries it covers. The constructor queues the loading on the dispatcher, so the window appears
 * first. A staff lookup and a preview for today fill the form, and each new pay date brings a
 * fresh preview. _itemsId starts as the salaries the preview marks Selected, and checkbox clicks
 * add or remove ids. Executed then sends only the salaries still in that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Platform.Staffs.Payroll
{
    public partial class AddPaycheck : FormBase<AddPaycheck, PaycheckClient, PaycheckModel, PaycheckCreateForm, PaycheckUpdateForm>
    {
        public AddPaycheck(Id staffId)
        {
            InitializeComponent();
            this.TrackPageView();
            Title = R.Paycheck;
            Description = R.Paycheck_Description;

            // Runs after the constructor returns. If the staff member or today's preview is
            // missing, the form is closed before the error is shown, and nothing else in this
            // block runs.
            Dispatcher.InvokeAsync(async () =>
            {
                var staff = await App.Get<StaffClient>().ByIdAsync(staffId);
                if (staff == null)
                {
                    App.CloseForm(this);
                    await App.ShowError(R.Staff_not_found);
                    return;
                }

                // A null preview ends the form and shows the paid-today message with the staff
                // member's full name.
                var item = await App.Get<PaycheckClient>().Preview(staffId, DateTimeOffset.Now);
                if (item == null)
                {
                    App.CloseForm(this);
                    await App.ShowError(string.Format(R._0__is_paid_today, staff.Account.FullName));
                    return;
                }

                _form.DataContext = item;
                _itemsId = item.Salaries!
                    .Where(e => e.Selected)
                    .Select(e => e.Id)!
                    .ToHashSet();
                
                // The pay date can be picked from the day after the last paycheck up to now. With
                // no earlier paycheck, MinValue plus one day leaves the start effectively open.
                _pay_date.DisplayDateStart = (await App.Get<PaycheckClient>().Last(staffId) ?? DateTimeOffset.MinValue).LocalDateTime.AddDays(1);
                _pay_date.DisplayDateEnd = DateTime.Now;

                // This handler is hooked only after the first preview loads, so date changes
                // before then trigger nothing. A null preview here shows the error but keeps the
                // form open with the previous preview in place.
                _pay_date.SelectedDateChanged += async (_, _) =>
                {
                    var preview = await App.Get<PaycheckClient>()
                        .Preview(staffId, _pay_date.SelectedDate.LocalDateTime());
                    if (preview == null)
                    {
                        await App.ShowError(string.Format(R._0__is_paid_today, staff.Account.FullName));
                        return;
                    }
                    item = preview;
                    // Carries the name the user already typed over to the new preview, which would
                    // otherwise replace it.
                    item.Name = (_form.DataContext as PaycheckModel)?.Name;
                    _form.DataContext = item;
                    // Boxes ticked or cleared for the old date are discarded, and the selection
                    // restarts from the new preview's Selected flags.
                    _itemsId.Clear();
                    _itemsId = item.Salaries!
                        .Where(e => e.Selected)
                        .Select(e => e.Id)!
                        .ToHashSet();
                };
            });
        }

        private HashSet<Id> _itemsId = [];

        private void AddItem_OnClick(object sender, RoutedEventArgs e)
        {
            this.TrackClick();

            // Indeterminate checkboxes, and rows whose context is not a SalaryCreateForm, leave
            // the selection unchanged.
            var isChecked = (sender as CheckBox)?.IsChecked;
            if (isChecked == null)
                return;

            var id = (sender as CheckBox)?.DataContext is SalaryCreateForm payment ? payment.Id : (Id?)null;
            if (id == null)
                return;

            if (isChecked.Value)
                _itemsId.Add(id.Value);
            else _itemsId.Remove(id.Value);
        }

        protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                UxState = UxState.Saving;

                var form = (PaycheckCreateForm)_form.DataContext;
                // Only salaries whose id is still in _itemsId are sent. For example, if three
                // salaries were previewed and one was unticked, two are sent.
                await App.Get<PaycheckClient>().AddAsync(new PaycheckCreateForm
                {
                    Name = form.Name,
                    PayDay = form.PayDay,
                    StaffId = form.StaffId,
                    Salaries = form.Salaries!.Where(i => _itemsId.Contains(i.Id)).ToObservableCollection()
                });
                
                // The form closes only after AddAsync succeeds. On an exception the error is shown
                // and the form stays open, while finally always resets UxState to Done.
                App.CloseForm(this);
            }
            catch (Exception error)
            {
                await App.ShowError(error);

            }
            finally
            {
                UxState = UxState.Done;
            }
        }
    }
}
