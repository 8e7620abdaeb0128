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
using galneTra.Platform.ViewModels.Hr.Paychecks.Forms;
using galneTra.Platform.ViewModels.Hr.Salaries;
using galneTra.Platform.ViewModels.Hr.Salaries.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using System.Globalization;

namespace galneTra.Academics.Payroll;

using Microsoft.AspNetCore.Mvc;

using static galneTra.Platform.Standard.Extensions.TaskExtensions;

public class PayrollService:BaseAPI<Paycheck,PayrollService>
{
    public PayrollService(Factory factory):base(factory)
    {
    }

    public async Task<CreatePaycheckForm> Next(long staffId,DateTimeOffset payDay,CancellationToken token)
    {
        Staff staff = await _repository
            .Of<Staff>(true)
            .WithLazyLoading()
            .FirstAsync(staffId, token);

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


        CreatePaycheckForm entry = new CreatePaycheckForm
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
}
