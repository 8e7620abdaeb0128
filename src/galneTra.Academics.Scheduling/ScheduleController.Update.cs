/*
 * Checks and normalizes a schedule that is being updated, changing the entry in place and
 * returning an error result at the first check that fails. Its dates are first snapped to whole
 * days. The groups that take the schedule's discipline are then loaded and must lie in a school
 * whose organization has a campaign covering the schedule. Teacher specialty, room and occurrences
 * are checked next, and then staff, room and group conflicts through the schedules service. Last,
 * supervisors and graders are rebuilt from staff records read through the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling
{
    public partial class ScheduleController : ApiController<Schedule, ScheduleModel, ScheduleCreateForm, ScheduleUpdateForm, ScheduleController>
    {
        protected async Task<IActionResult> Update(Schedule entry, ScheduleUpdateForm form, CancellationToken token)
        {
            // A missing start date becomes the date part of the default DateTime, so later checks
            // always see a value.
            entry.RRule.StartOn = entry.RRule.StartOn.GetValueOrDefault().Date;

            entry.RRule.EndsOn = entry.RRule.EndsOn.GetValueOrDefault().Date.EndOfDay();

            // A group qualifies if it is not deleted and has a course in this discipline that is
            // active or was deleted after the schedule starts. A course deleted in March, for
            // example, still counts for a schedule starting in February.
            List<Group> groups = await _repository.Of<Group>().WithLazyLoading(true)
                                     .Include(e => e.Courses)
                                     .Where(e => e.DeletedOn == default &&
                                         e.Courses.Any(v => v.DisciplineId == entry.DisciplineId && (v.DeletedOn == default || v.DeletedOn > entry.RRule.StartOn)))
                                     .ToListAsync(token);

            // With no such group there is nothing to attend or schedule against, so the update
            // stops here.
            if (groups.Count == 0)
            {
                return Error(R.This_discipline_is_not_affected_to_any_group);
            }

            var groupIds = groups.Select(e => e.Id).ToArray();

            // The whole range must fit inside one campaign. For a campaign running from September
            // 1 to June 30, a schedule from August 25 to October 1 fails even though part of it
            // overlaps.
            var isCampaignOngoing = await _repository.Of<School>()
                                        .Where(e => e.Tracks
                                            .Any(v => v.Groups
                                                .Any(x => groupIds.Contains(x.Id))))
                                        .AnyAsync(e => e.Organization.Campaigns.Any(campaign =>
                                                entry.RRule.StartOn >= campaign.StartOn && entry.RRule.StartOn <= campaign.EndsOn &&
                                                entry.RRule.EndsOn >= campaign.StartOn && entry.RRule.EndsOn <= campaign.EndsOn), token);
            if(!isCampaignOngoing)
            {
                // The message names only the first matching group, even when several were found.
                return Error(string.Format(R.There_is_no_ongoing_campaign_for__0___1_, groups.First().Name, Environment.NewLine) +
                    string.Format(R.Please_ensure_that_the_date_range_of_the_schedule_is_within_the_campaign_date_range__0_, Environment.NewLine) +
                    R.Or_create_a_new_campaign_);
            }

            var discipline = await _repository.Of<Discipline>()
                .Include(e=> e.Specialists)
                .FirstAsync(entry.DisciplineId, token);

            var teacher = await _repository.Of<Staff>()
                .FirstOrDefaultAsync(form.TeacherId, token);

            // An empty specialist list lets any teacher through. The check also runs only when the
            // form's teacher exists.
            if(teacher is not null && discipline.Specialists.Any() && 
                discipline.Specialists.All(e=> e.Id != entry.TeacherId))
            {
                return Error(string.Format(R.Add__0__is_not_among_the_specialties_of__1__, discipline.Name, teacher.Account?.FullName) +
                    string.Format(R.You_can_either_change_the_teacher__remove_all_the_specialties_of__0__or_add__1__to_his_her_specialties_, teacher.Account?.FullName, discipline.Name));
            }

            var activity = await _repository.Of<Activity>()
                                 .FirstAsync(entry.ActivityId, token);

            // The caller's staff record at the school, read again in this context so that the add links it
            // rather than inserting it (and its account) a second time.
            async Task<Staff?> CallerStaff() => await _repository.Of<Staff>()
                .FirstOrDefaultAsync((await _academics.StaffBySchool(_account.Id, activity.SchoolId, token))?.Id, token);

            var room = await _repository.Of<Room>()
                           .FirstOrDefaultAsync(entry.RoomId, token);

            // A missing room is an error only for activities that need one.
            if (room is null && activity.IsRoomRequired)
            {
                return Error(R.Room_not_found);
            }

            // A graded activity is a single session: the teacher is cleared and the range is cut
            // to the start day. A start on a Tuesday gives ByDay = [Tuesday] and ends that same
            // day.
            if(activity.IsGraded)
            {
                entry.TeacherId = default;
                entry.RRule.EndsOn= entry.RRule.StartOn;
                entry.RRule.ByDay = [entry.RRule.StartOn.GetValueOrDefault().DayOfWeek];
            } 

            // This is computed after the graded override, so conflict checks use the single-day
            // pattern.
            var weekdays = entry.DayOfWeeks().ToArray();

            // For example, a range shorter than a week whose dates don't fall on any of the ByDay
            // weekdays yields no occurrence.
            if(!entry.RRule.Occurrences().Any())
            {
                return Error(R.The_schedule_does_not_have_any_occurrence);
            }

            // Does not check conflict for graded activity
            if (activity.IsStaffRequired && !activity.IsGraded)
            {
                // The conflict window combines the day range with the daily start and end times.
                IActionResult result = await _schedules.IsStaffFree(entry.TeacherId.GetValueOrDefault(), weekdays, entry.Id, default, new(entry.RRule.StartOn, entry.RRule.EndsOn, entry.RRule.StartAt, entry.RRule.EndsAt), token);

                if (result.IsFailure())
                {
                    return result;
                }
            }

            if (activity.IsRoomRequired)
            {
                // A null room is passed as Id.Empty, not skipped.
                IActionResult result = await _schedules.IsRoomFree(entry.RoomId ?? Id.Empty, weekdays, entry.Id, default, new(entry.RRule.StartOn, entry.RRule.EndsOn, entry.RRule.StartAt, entry.RRule.EndsAt), token);

                if (result.IsFailure())
                {
                    return result;
                }
            }

            if (activity.IsAttendanceTaken)
            {
                foreach (var group in groups)
                {
                    // Each group's course in this discipline supplies the requirement. Compulsory
                    // is used when that group has no such course.
                    IActionResult result = await _schedules.IsGroupFree(group.Id, weekdays, group.Courses
                                                   .FirstOrDefault(e => e.DisciplineId == entry.DisciplineId)?.Requirement ?? Requirement.Compulsory, 
                                                   entry.Id, default, new(entry.RRule.StartOn, entry.RRule.EndsOn, entry.RRule.StartAt, entry.RRule.EndsAt), token);

                    if (result.IsFailure())
                    {
                        return result;
                    }
                }

                // Each submitted supervisor id is looked up separately. Ids that match no staff
                // record come back null.
                var supervisors = await form.Supervisors
                                    .SelectAsync(async e => await _repository.Of<Staff>()
                                            .FirstOrDefaultAsync(Id.From((long?)e.Id)
                                        , token));

                // Previous supervisors are discarded, so only the submitted list survives.
                entry.Supervisors = new();

                // Unknown ids are dropped here.
                supervisors.Where(e => e is not null).ToList().ForEach(e=> entry.Supervisors.Add(e));

                if(!entry.Supervisors.Any())
                {
                    // With no valid supervisor, the form's teacher is used, or else the caller's
                    // staff record at the activity's school.
                    entry.Supervisors.Add(teacher ?? await CallerStaff());
                } 
            }
            else
            {
                // Supervisors apply only to activities where attendance is taken.
                entry.Supervisors = null;
            }

            if (activity.IsGraded)
            {
                // The entry's current graders are read again from the repository before the
                // collection is cleared and refilled.
                var graders = await entry.Graders.SelectAsync(async e =>
                                    await _repository.Of<Staff>().FirstOrDefaultAsync(Id.From((long?)e.Id), token));

                entry.Graders.Clear();

                graders.ForEach(e => entry.Graders.Add(e));

                // The same teacher-then-caller fallback as for supervisors.
                if (entry.Graders?.Any() != true)
                {
                    entry.Graders = new() {
                         teacher ?? await CallerStaff() 
                    }; 
                } 
            }
            else
            {
                // Graders apply only to graded activities.
                entry.Graders = null;
            }

            // All checks passed. The entry now carries normalized dates and the resolved
            // supervisors and graders.
            return Ok;
        }
    }
}
