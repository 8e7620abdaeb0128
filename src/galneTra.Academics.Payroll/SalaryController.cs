/*
 * Handles salary requests for staff members. Add checks a new salary before it is stored: the
 * percentage must be from 0 to 100, a name must be given, and a group salary may not push the
 * group's share of income past 100%. Advancement and Due both create last month's paychecks for
 * every staff member of a school through PayrollService, then add up repository totals.
 * Advancement turns that sum into a percentage and Due returns the amount itself. Frequency
 * returns a staff member's pay period.
 */
using System.Linq.Expressions;
using galneTra.Academics.Payroll;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Hr;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Payroll;

public class SalaryController(Factory factory, PayrollService payroll) : ApiController<Salary, SalaryModel, SalaryController>(factory)
{
    readonly PayrollService _payroll = payroll;

    public Task<IActionResult> Add(SalaryCreateForm form, CancellationToken token) => AddAsync(form, async entry =>
    {
        // Loads the staff member first, because the description built below uses the staff
        // member's account name.
        Staff staff = await _repository.Of<Staff>(true).FirstAsync(entry.StaffId, token);

        if (entry.Percentage < 0 || entry.Percentage > 100) return Error(Lang.Percentage_must_be_between_0_and_100); //Bad request
        if (entry.Name.IsEmpty()) return Error(Lang.Name + " " + Lang.Is_required.ToLower()); //Bad request

        // For group salaries, the group must exist and the active group salaries, including this
        // one, may total at most 100%. For example, existing salaries of 60 plus a new one of 50
        // give 110, which is refused. A new one of 40 gives exactly 100, which is accepted.
        if(entry.SalaryType == galneTra.Academics.ViewModels.Hr.SalaryType.GroupIncomePercentage)
        {
            _ = await _repository.Of<Group>(true).FirstAsync(entry.GroupId, token);

            var query = _repository.Where(j => j.DeletedOn == null && j.GroupId == entry.GroupId && j.SalaryType == galneTra.Academics.ViewModels.Hr.SalaryType.GroupIncomePercentage);
            // The sum is taken only when the group already has salaries; if there are none,
            // nothing is checked.
            bool any = await query.AnyAsync(token);
            if(any){
                var sum = await query.SumAsync(j=>j.Percentage, token);
                double? total = entry.Percentage + sum;

                if(total > 100) {
                    return Error(Lang.Sum_collected_superior_to_100__of_group_income);
                }
            }
            
        }
        else{
            // Only group salaries keep a group id.
            entry.GroupId = null; //Must be null
        }

        // A negative hourly pay is set to zero rather than rejected.
        if (entry.HourPay < 0)
            entry.HourPay = Money.Zero;

        entry.Description = string.Format(Lang.Add__0__for__1_, entry.Name.Sentencize(), staff.Account!.FullName);

        return Ok;
    });

    public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id);

    // The sums read the salaries of the organization's staff, each with its amount and its paychecks with their payments.
    private IQueryable<Salary> Sums(long organizationId) => _repository.Include(j => j.Amount).Include(j => j.Paychecks).ThenInclude(p => p.Payment).Where(j => j.Staff.OrganizationId == organizationId);

    public Task<SalaryModel> Get(Id id, CancellationToken token) => GetAsync<SalaryModel>(id);

    /// <summary>A staff member's salaries, among those the caller may read.</summary>
    public async IAsyncEnumerable<SalaryModel> All([FromQuery] galneTra.Academics.ViewModels.QueryFilter queryFilter,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        long? staffId = queryFilter.StaffId?.Value;
        // The salaries are read in the organization of the staff member.
        var organizationId = await _repository.Of<Staff>(true).Where(e => e.Id == staffId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token);
        if (galneTra.Platform.Standard.Http.HttpExtensions.IsFailure(await EnsureCanRead(organizationId))) yield break;
        foreach (var item in await _repository.Where(e => e.StaffId == staffId).ToListAsync(token))
            yield return Map<SalaryModel>(item);
    }


    /// <summary>
    /// Returns 100 × (amount gathered ÷ sum of Price). For example, 250 out of 1000 gives 25.
    /// </summary>
    public async Task<double> Advancement(Id schoolId, CancellationToken token)
    {
        // The staff of the school's organization (nothing sets Staff.SchoolId).
        var organizationId = await _repository.Of<galneTra.Academics.Models.Schools.School>(true).Where(e => e.Id == (long)schoolId).Select(e => e.OrganizationId).FirstOrDefaultAsync(token);
        Money price = await Sums(organizationId).SumAsync(j => j.AmountPaid, token);
        List<Staff> staffs = await _repository.Of<Staff>(true).Where(j => j.OrganizationId == organizationId).ToListAsync(token);

        foreach(var staff in staffs)
        {
            var form = new PaycheckCreateForm
            {
                Year = DateTime.Now.Year,
                Month = (byte)(DateTime.Now.Month > 1 ? DateTime.Now.Month - 1 : 1),
                StaffId = staff.Id,
                IncludeBonuses = true,
                IncludeFines = true
            };

            var result = await _payroll.CreateAsync(form, token).NoThrow();

            // Staff members whose paycheck could not be created (or drafted: a one-off pay period) add nothing to the total.
            if(result.IsFailure())
                continue;

            // Re-sums Total after each paycheck that was created and adds it to the running
            // amount.
            Money due = await Sums(organizationId).SumAsync(j => j.Total, token);

            price += due;
        }

        return (double)(100 * (price / await Sums(organizationId).SumAsync(j => j.Amount, token)).Value);
    }
    /// <summary>
    /// Uses the same loop as Advancement but returns the gathered amount instead of a percentage.
    /// </summary>
    public async Task<Money> Due(Id schoolId, CancellationToken token)
    {
        // The staff of the school's organization (nothing sets Staff.SchoolId).
        var organizationId = await _repository.Of<galneTra.Academics.Models.Schools.School>(true).Where(e => e.Id == (long)schoolId).Select(e => e.OrganizationId).FirstOrDefaultAsync(token);
        Money price = await Sums(organizationId).SumAsync(j => j.AmountPaid, token);
        List<Staff> staffs = await _repository.Of<Staff>(true).Where(j => j.OrganizationId == organizationId).ToListAsync(token);


        foreach(var staff in staffs)
        {
            var form = new PaycheckCreateForm
            {
                Year = DateTime.Now.Year,
                Month = (byte)(DateTime.Now.Month > 1 ? DateTime.Now.Month - 1 : 1),
                StaffId = staff.Id,
                IncludeBonuses = true,
                IncludeFines = true
            };

            var result = await _payroll.CreateAsync(form, token).NoThrow();

            if(result.IsFailure())
                continue;

            Money due = await Sums(organizationId).SumAsync(j=>j.Total, token);

            price += due;
        }

        return price;
    }

    public async Task<Platform.Standard.Models.Definition.Dates.TimeInterval> Frequency(Id staffId, CancellationToken token)
    {
        var staff = await _repository.Of<Staff>().FirstAsync(staffId, token);

        // The pay period the payroll dates paychecks by is the job position's salary frequency.
        return staff.JobPosition?.SalaryFrequency ?? staff.Period;
    }
}
