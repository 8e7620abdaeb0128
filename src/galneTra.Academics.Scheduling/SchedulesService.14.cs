using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService : BaseAPI<Schedule, SchedulesService>
{
    /// <summary>
    /// Apply the caller's permissions to an event.
    /// Attendance and grading are disabled for events that have not started yet,
    /// or when the caller may not write attendance / marks.
    /// Sending SMS requires grading; the action reflects schedule write access.
    /// </summary>
    private async Task<ScheduleEvent> UpdatePermissionsAsync(
        ScheduleEvent evt, long? organizationId, CancellationToken token)
    {
        // Events that have not started yet lose attendance and grading without any permission
        // lookup. Only the later branch queries attendance and mark rights.
        if (evt.EventDate > DateTimeOffset.UtcNow
            ||evt.EventDate.Date == DateTimeOffset.UtcNow.Date && evt.StartAt > DateTimeOffset.UtcNow.LocalDateTime.TimeOfDay)
        {
            evt.CanTakenAttendance = false;
            evt.CanGraded = false;
        }
        else
        {
            // Permissions
            bool writableAssiduity = await _authz.CanWrite<Assiduity>(organizationId, null, token);
            bool writableMark      = await _authz.CanWrite<Mark>(organizationId, null, token);

            // Flags are only ever cleared here, never raised. A flag the caller already set to
            // false stays false even with write rights.
            if (!writableAssiduity || !evt.CanTakenAttendance)
                evt.CanTakenAttendance = false;
            if (!writableMark || !evt.CanGraded)
                evt.CanGraded = false;
        }

        bool writable = await _authz.CanWrite<Schedule>(organizationId, null, token);

        if (!writable)
            evt.CanAssignSupervisor = false;
        if (!writable)
            evt.CanAssignGrader     = false;
        if (!writable)
            evt.CanAssignTeacher    = false;

        // This must follow the grading step because it reads the settled CanGraded. When grading
        // is off, the delivery permission is never queried.
        evt.CanSendSms = evt.CanGraded &&
                         await _authz.CanWrite<DeliveryItem>(organizationId, null, token);

        // The action depends only on schedule write rights, not on the event's timing.
        evt.Action = writable ? EntityAction.EditedByOwner : EntityAction.NoAction;
        return evt;
    }
}
