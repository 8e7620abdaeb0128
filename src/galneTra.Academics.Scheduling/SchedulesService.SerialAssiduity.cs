/*
 * Builds one attendance record for a given account, schedule and calendar day by reading the
 * account, the schedule and any stored attendance row, then merging them. When no row is stored
 * for that day, it returns a default record that counts the person as present.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;

using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using Microsoft.Extensions.Logging;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService
    : BaseAPI<Schedule, SchedulesService>
{
    /// <summary>
    /// Retrieves the attendance of <paramref name="accountId"/> for the
    /// <paramref name="scheduleId"/> session held on <paramref name="scheduleDate"/>.
    /// </summary>
    public async Task<Assiduity> OnSerialAssiduityAsync(
        long? accountId,
        long? scheduleId,
        DateTimeOffset? scheduleDate,
        CancellationToken token = default)
    {
        // Each argument is checked before any query runs, so a null throws ArgumentNullException
        // and no database work is done.
        ArgumentNullException.ThrowIfNull(accountId);
        ArgumentNullException.ThrowIfNull(scheduleId);
        ArgumentNullException.ThrowIfNull(scheduleDate);

        // The projection loads only the names and face id. FirstAsync throws if no account has
        // this id, so an unknown account fails the whole call.
        var account = await _repository
            .Of<Platform.Models.Security.Identity.Account>(true)
            .Where(e => e.Id == accountId)
            .Select(e => new {
                e.Id, e.FirstName, e.LastName,
                Biometric = new {
                    e.Biometric.FaceId
                }
            })
            .FirstAsync(token);

        // Only the rule's start and end and the discipline name are read. An unknown schedule id
        // throws here, as with the account.
        var schedule = await _repository
            .Of<Schedule>(true)
            .Where(e => e.Id == scheduleId)
            .Select(e => new {
                e.Id,
                RRule = new { e.RRule.StartAt, e.RRule.EndsAt },
                Discipline = new { e.Discipline.Name }
            })
            .FirstAsync(token);

        // Date drops the time of day but keeps the value's own calendar day, not its UTC day:
        // 23:30 at offset +02:00 stays on that local day. Stored EventDate values must be at
        // midnight for the equality match below to find them.
        var _scheduleDate = scheduleDate.Value.Date;

        // FirstOrDefaultAsync yields null when nothing was recorded for that day, and the
        // null-conditional reads below handle that case.
        var assiduity = await _repository
            .Of<Assiduity>(true)
            .Where(e =>
                e.AccountId == accountId
                && e.ScheduleId == scheduleId
                && e.EventDate == _scheduleDate)
            .Select(e => new
            {
                e.Id,
                e.IsPresent,
                e.Tardiness
            })
            .FirstOrDefaultAsync(token);

        // Without a stored row, Id and Tardiness take default values and IsPresent becomes true.
        return new() {
            Id = assiduity?.Id ?? default,
            AccountId = accountId.Value,
            ScheduleId = scheduleId.Value,
            EventDate = _scheduleDate,
            IsPresent = assiduity?.IsPresent ?? true,
            Tardiness = assiduity?.Tardiness ?? default,
            Account = new() {
                Id = account.Id,
                FirstName = account.FirstName,
                LastName = account.LastName,
                Biometric = new() {
                    FaceId = account.Biometric.FaceId
                },
            },
            Schedule = new() {
                Id = scheduleId.Value,
                Discipline = new() {
                    Name = schedule.Discipline.Name,
                },
                RRule = new() {
                    StartAt = schedule.RRule.StartAt,
                    EndsAt = schedule.RRule.EndsAt,
                }
            }
        };
    }
}
