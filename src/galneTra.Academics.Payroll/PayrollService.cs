/*
 * Builds an unsaved paycheck form for a staff member. It settles the pay day, requires it to be
 * after the last payday or the job start, and names the paycheck by salary frequency. It then
 * lists every one of the staff's salaries as a SalaryModel.
 */
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Academics.Models.Hr;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Platform.ViewModels.Hr.Staffs;
using System.Globalization;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.ViewModels;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Payroll;

using Microsoft.AspNetCore.Mvc;

using static galneTra.Platform.Standard.Extensions.TaskExtensions;

public class PayrollService:BaseAPI<Paycheck,PayrollService>
{
    public PayrollService(Factory factory):base(factory)
    {
    }

    public async Task<PaycheckCreateForm> Next(long staffId,DateTimeOffset payDay,CancellationToken token)
    {
        Staff staff = await _repository
            .Of<Staff>(true)
            .Include(e => e.Paychecks)
            .Include(e => e.Salaries)
            .FirstAsync(e => e.Id == staffId, token);

        // A default payDay is replaced by the computed next payday. If there is none, it stays
        // default, and the check below then returns null.
        if (payDay == default)
            payDay = staff.NextPaycheck().GetValueOrDefault();

        if (payDay == DateTimeOffset.MaxValue)
            payDay = DateTimeOffset.UtcNow;
        
        var lastPayday = staff.LastPaycheck();
        // With no earlier paycheck, the job's StartOn is the lower bound. A null StartOn becomes
        // the default date.
        if (lastPayday is not { } || lastPayday == default(DateTimeOffset))
            lastPayday = staff.JobPosition.StartOn.GetValueOrDefault();
        // Null means no draft is possible: the pay day must fall strictly after the lower bound.
        if (lastPayday >= payDay)
            return null;
        
        string name = staff.JobPosition.SalaryFrequency switch
        {
            TimeInterval.Daily => string.Format(Lang.Paycheck_of__0_M___YY_, payDay.LocalDateTime),
            TimeInterval.Monthly => string.Format(Lang.Paycheck_of__0_MMMM___YY_, payDay.LocalDateTime),
            TimeInterval.Quarterly =>
                string.Format(Lang.Paycheck_of_Q_0_, (int) Math.Floor(((decimal) payDay.Month + 2) / 3)),
            TimeInterval.HalfYearly => string.Format(Lang.Paycheck_of_S_0_, payDay.Month > 6 ? 2 : 1),
            TimeInterval.Yearly => string.Format(Lang.Paycheck_of__0_YYYY_, payDay),
            TimeInterval.Weekly => string.Format(Lang.Paycheck_of_W_0_, CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(payDay.LocalDateTime, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)),
            TimeInterval.BiWeekly => string.Format(Lang.Paycheck_of_W_0_,  CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(payDay.LocalDateTime, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday)),
            _ => throw new ArgumentOutOfRangeException()
        };


        PaycheckCreateForm entry = new PaycheckCreateForm
        {
            Name = name,
            PayDay = payDay.LocalDateTime,
            StaffId = staffId,
        };

        // All of the staff's salaries are listed, not just unpaid ones.
        foreach (Salary salary in staff.Salaries)
        {
            entry.Salaries.Add(Map<SalaryModel>(salary));
        }

        return entry;
    }

    /// <summary>
    /// Creates the staff's paycheck for the last day of form.Month in form.Year from the draft Next
    /// builds, with the checks PaycheckController.Add makes, linking the staff's salaries.
    /// </summary>
    public async Task<IActionResult> CreateAsync(PaycheckCreateForm form, CancellationToken token)
    {
        var payDay = new DateTimeOffset(new DateTime(form.Year, form.Month, DateTime.DaysInMonth(form.Year, form.Month)));
        PaycheckCreateForm draft = await Next(form.StaffId, payDay, token);
        // Null: the month is not after the last payday.
        if (draft is null)
            return Conflict;
        if (!draft.Salaries.Any())
            return Result(Lang.Paycheck_should_list_at_least_one_salary);

        // Next left tracking on, so these are the tracked rows and are linked, not inserted.
        List<long> ids = draft.Salaries.Select(e => (long)e.Id).ToList();
        List<Salary> salaries = await _repository.Of<Salary>(true).Where(e => ids.Contains(e.Id)).ToListAsync(token);
        Money total = salaries.Sum(e => e.Amount);
        if (total <= 0)
            return Result(Lang.Paycheck_can_t_be_zero);

        return await _repository.AddAsync(new Paycheck
        {
            Name = draft.Name,
            PayDay = draft.PayDay,
            StaffId = form.StaffId,
            // A new Money row: the sum of a single salary is that salary's own Amount row.
            Total = new Money { Value = total.Value, Currency = total.Currency, Country = total.Country },
            Salaries = [.. salaries]
        }, token);
    }
}
