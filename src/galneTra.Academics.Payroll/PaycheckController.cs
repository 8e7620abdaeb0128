/*
 * Handles staff paychecks. Add checks a submitted form against the staff's last undeleted payday
 * and its salary lines, inserts the paycheck, and then links the staff's existing Salary entities
 * to it. Delete refuses while a later undeleted paycheck exists. Last and Next load the staff with
 * their paychecks and apply the date extensions. Preview asks PayrollService for a draft form that a
 * client can send back to Add.
 */
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Academics.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels;
using galneTra.Academics.ViewModels.Hr;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

using static galneTra.Platform.Standard.Extensions.TaskExtensions;

namespace galneTra.Academics.Payroll;


public class PaycheckController : ApiController<Paycheck, PaycheckModel, PaycheckController>
{
    readonly PayrollService _payroll;
    public PaycheckController(Factory factory,PayrollService payroll) : base(factory)
    {
        _payroll = payroll;
    }

    public Task<IActionResult> Add(PaycheckCreateForm form, CancellationToken token)
        => AddAsync(form, 
            async entry =>
                {
                    // Paychecks and Salaries are included so that LastPaycheck and the salary
                    // lookup below work on loaded collections. FirstAsync throws if StaffId
                    // matches no staff.
                    Staff staff = await _repository.Of<Staff>(true)
                                            .Include(e=>e.Paychecks) 
                                            .Include(e=>e.Salaries)
                                            .FirstAsync(e => e.Id == entry.StaffId, token);

                    var lastPayday = staff.LastPaycheck();
                    // Only calendar dates are compared, so a second paycheck on the same day as
                    // the last one is refused. With no earlier paycheck, both sides default to
                    // year one, so any real date passes but a missing PayDay does not.
                    if (entry.PayDay.GetValueOrDefault().Date<=lastPayday.GetValueOrDefault().Date)
                        return Error(string.Format(Lang.New_paycheck_date_must_be_after_last_paycheck__0_, 
                                                    lastPayday?.Date.ToShortDateString()));

                    if (!entry.Salaries.Any())
                        return Error(Lang.Paycheck_should_list_at_least_one_salary);
                    
                    // Total is recomputed from the staff's stored amounts of the submitted salaries,
                    // replacing any value the client sent. For example, amounts 1200 and 300 give 1500.
                    // A new Money row: the sum of a single salary is that salary's own Amount row.
                    var total = form.Salaries.Sum(e => staff.Salaries.First(v => v.Id == e.Id).Amount);
                    entry.Total = new() { Value = total.Value, Currency = total.Currency, Country = total.Country };
                    if (entry.Total <= 0)
                        return Error(Lang.Paycheck_can_t_be_zero);

                    // Each submitted salary id is resolved to the staff's loaded Salary entity.
                    // First throws if an id is not one of this staff's salaries.
                    List<Salary> salaries = form.Salaries.Select(e=> { 
                        Salary salary = staff.Salaries.First(v => v.Id == e.Id);
                        salary.Staff = null;
                        return salary;
                    }).ToList();
                    
                    // The salary list is emptied and the repository cleared before the insert, so
                    // the paycheck is added without salary rows.
                    entry.Salaries.Clear();
                    _repository.Clear();

                    IActionResult createdResult = await _repository.AddAsync<PaycheckModel>(entry, token);

                   using( _repository.OnTracked<Salary>(item =>
                    {
                        Console.WriteLine(item.Id);;
                    })){
                   }
                    // The resolved entities are attached only after the paycheck has been added.
                    foreach (var salary in salaries)
                    {
                        entry.Salaries.Add(salary);
                    }
                    // DetectChanges makes the repository see the new entries in entry.Salaries
                    // before SaveAsync writes them.
                    _repository.Db().ChangeTracker.DetectChanges();

                    await _repository.SaveAsync(token);
                    // The result built by AddAsync is returned, after the salaries have been
                    // saved.
                    return createdResult;
                });

    public Task<PaycheckModel> Get(Id id,CancellationToken token)
        => GetAsync<PaycheckModel>(id);

    /// <summary>A staff member's paychecks, among those the caller may read.</summary>
    public async IAsyncEnumerable<PaycheckModel> All([FromQuery] galneTra.Academics.ViewModels.QueryFilter queryFilter,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        long? staffId = queryFilter.StaffId?.Value;
        // The paychecks are read in the organization of the staff member.
        var organizationId = await _repository.Of<Staff>(true).Where(e => e.Id == staffId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token);
        if (galneTra.Platform.Standard.Http.HttpExtensions.IsFailure(await EnsureCanRead(organizationId))) yield break;
        foreach (var item in await _repository.Where(e => e.StaffId == staffId).ToListAsync(token))
            yield return Map<PaycheckModel>(item);
    }

    public Task<IActionResult> Delete(Id id, CancellationToken token)
        => DeleteAsync(id,
            async e => {
                var paycheck = await _repository.Of<Paycheck>(true)
                                                .Include(v => v.Salaries)
                                                .Include(v => v.Payment)
                                                .Include(v => v.Staff)
                                                    .ThenInclude(v => v.Account)
                                                .Include(v => v.Staff)
                                                    .ThenInclude(v => v.Paychecks)
                                                .OrderBy(v => v.PayDay)
                                                        .FirstAsync(p => p.Id == e.Id, token);

                // Deleting is refused if any undeleted paycheck in the loaded Paychecks has a
                // later PayDay. With paychecks on two dates, the earlier one can't be deleted
                // while the later one stands.
                if (paycheck.Staff.Paychecks.Any(p => !p.DeletedOn.HasValue && p.PayDay > paycheck.PayDay))
                    return Error(Lang.Paycheck_has_been_deleted_successful_and_couldn_t_be_modified);

                return await base._repository.DeleteAsync(new List<Paycheck> { paycheck }, token);
            }
        );

    /// <summary>
    /// Lazy loading lets LastPaycheck read Paychecks. The result is null when the staff has no
    /// undeleted paycheck.
    /// </summary>
    public Task<DateTimeOffset?> Last(Id staffId,CancellationToken token)
        => _repository.Of<Staff>(true).Include(e=>e.Paychecks)
                .FirstAsync(staffId, token)
                .Then(e=>e.LastPaycheck());

    /// <summary>
    /// The result is null when the chosen pay day is not after the staff's last payday.
    /// </summary>
    public Task<PaycheckCreateForm> Preview(Id staffId, DateTimeOffset payDay,CancellationToken token)
        => _payroll.Next(staffId, payDay, token);

    /// <summary>
    /// The result is null when there is no undeleted paycheck to count from.
    /// </summary>
    public Task<DateTimeOffset?> Next(Id staffId,CancellationToken token)
        => _repository.Of<Staff>(true).Include(e=>e.Paychecks)
                .FirstAsync(staffId, token)
                .Then(e=>e.NextPaycheck());
}
