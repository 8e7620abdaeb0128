/*
 * Three schedule endpoints: checking whether a staff member is free on given weekdays, streaming
 * generated schedule events for a group, and streaming a schedule's supervisors. Each first loads
 * the related entity through the repository and passes a permission check. It then delegates to
 * the schedule service or maps the loaded entities.
 */
using galneTra.Academics.Calendar;
using galneTra.Academics.Models.Schedules;
using System.Runtime.CompilerServices;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Staffs;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Standard.Extensions;
using Microsoft.EntityFrameworkCore;

using static Microsoft.AspNetCore.Http.StatusCodes;

using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules;

namespace galneTra.Academics.Scheduling;

public partial class ScheduleController : ApiController<Schedule, ScheduleModel, ScheduleCreateForm, ScheduleUpdateForm, ScheduleController>
{
    #region Actions

    [HttpGet("available-staffs")]
    public async Task<IActionResult> GetAvailableStaffsForSchedule(QueryFilter queryFilter, DayOfWeek[] weekDays, Id? scheduleId, CancellationToken token)
    {
        Staff supervisor = await this._repository.Of<Staff>().FirstAsync(queryFilter.StaffId, token);
        IActionResult ensureSupervisorCanRead = await EnsureCanRead(supervisor);
        // Only a StatusCodeResult carrying 200 counts as permission granted; any other result is
        // returned to the caller unchanged.
        if (ensureSupervisorCanRead is not StatusCodeResult { StatusCode: Status200OK })
        {
            return ensureSupervisorCanRead;
        }

        return await this._schedules.IsStaffFree(queryFilter.StaffId ?? Id.Empty, weekDays, scheduleId, null, queryFilter, token);
    }

    [HttpPost("generate")]
    public async IAsyncEnumerable<ScheduleEvent> GenerateSchedule(GenerateScheduleForm form, [EnumeratorCancellation] CancellationToken token)
    {
        // Track and School are eagerly loaded because the write check below needs the school's
        // OrganizationId.
        Group group = await this._repository.Of<Group>()
            .Include(e => e.Track)!.ThenInclude(e => e.School)
            .FirstAsync(form.GroupId, token);

        await this._authz.EnsureCanWrite<Schedule>(
            group.Track!.School!.OrganizationId,
            null, token
        );

        // The first element of each generated tuple is discarded, and events are yielded one by
        // one as the service produces them.
        await foreach (var (_, scheduleEvent) in this._schedules.Generate(form, token))
        {
            yield return scheduleEvent;
        }
    }

    [HttpGet("{scheduleId}/supervisors")]
    public async IAsyncEnumerable<StaffModel> GetSupervisors(Id scheduleId, [EnumeratorCancellation] CancellationToken token)
    {
        // Account and Biometric are loaded up front so that mapping each supervisor to StaffModel
        // has them available.
        Schedule schedule = await this._repository.Of<Schedule>()
            .Include(e => e.Supervisors)
                .ThenInclude(e => e.Account)
                    .ThenInclude(e => e.Biometric)
            .FirstAsync(scheduleId, token);

        IActionResult ensureCanRead = await EnsureCanRead(schedule);
        // An iterator cannot return an IActionResult, so a failed read check ends the stream with
        // no items instead of an error status.
        if (ensureCanRead is not StatusCodeResult { StatusCode: Status200OK })
        {
            yield break;
        }

        foreach (Staff staff in schedule.Supervisors)
        {
            yield return Map<StaffModel>(staff)!;
        }
    }

    #endregion
}
