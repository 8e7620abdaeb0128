using System.Net.Mime;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Groups.Enums;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.Scheduling;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Members;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations.Campaigns.Enums;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Portal.Sdk.Forms;
using galneTra.Portal.ViewModels.Campaign;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Reporting.Reports.Finance
    .Timetable;

/// <summary>
/// Produces a weekly timetable PDF for a student, staff member or group. Lessons are fetched
/// according to the group type and the requested entity, then ordered and bucketed by calendar day
/// before being rendered.
/// </summary>
public class TimetableReport(
    ScheduleController schedules,
    TimetableBuilder builder,
    Factory factory)
    : ReportBase<TimetableBuilder>(factory)
{
    private readonly ScheduleController _schedules = schedules;
    private readonly TimetableBuilder _builder = builder;

    public override string Number { get; set; } =
        "Timetable";

    public override string Name =>
        R.Weekly_Timetable;

    public override string Description =>
        R.Weekly_Timetable;

    public override EntityKind[] SupportedEntities =>
    [
        EntityKind.Of<Student>(),
        EntityKind.Of<Staff>(),
        EntityKind.Of<Group>()
    ];

    public override async
        Task<IActionResult> GenerateAsync(
            QueryFilter queryFilter,
            IProgress<int> progress,
            CancellationToken token)
    {
        var model = new List<ScheduleEvent>();

        // The group is looked up by the filter id. If no group matches, no lessons are gathered
        // and the request ends with the "no time available" response rather than a not-found
        // result.
        var group =
            await GroupSet.AsNoTracking()
                .Include(e => e.GroupSubjects)
                .Include(e => e.Staffs)
                .Include(e => e.Students)
                .Where(e => e.GroupId.HasValue &&
                            e.GroupId.Value.Equals(
                                        queryFilter.Id))
                .FirstOrDefaultAsync(token);

        // Campaign ids are matched case-insensitively, and only within the current school's
        // organization. The null-forgiving operator on School assumes the base report has resolved
        // it before this runs.
        var campaign = await Campaigns
            .AsNoTracking()
            .FirstOrDefaultAsync(e =>
                 e.CampaignId.Equals(
                        queryFilter.CampaignId,
                        StringComparison.InvariantCultureIgnoreCase) &&
                 e.OrganizationId.Equals(School!.OrganizationId),
                 token);

        if (campaign is null)
        {
            return new BadRequestObjectResult(
                R.Campaign_not_found_Try_again_in_a_moment);
        }

        if (group is not null)
        {
            // For staff-type groups the timetable follows the group's teacher: a student sees
            // every lesson that teacher gives, and a staff request sees the lessons booked against
            // this group id.
            if (group.Type.Equals(GroupType.Staff) ||
                group.Type.Equals(GroupType.Staff2Student))
            {
                switch (queryFilter.Entity)
                {
                    case nameof(Student):
                    {
                        // The group's own StaffId wins. Otherwise the first staff entry that has
                        // an id is used. If neither exists, the student request yields an empty
                        // model.
                        var member =
                            group.StaffId ??
                            group.Staffs
                                .Select(s =>
                                        s.StaffId)
                                .FirstOrDefault(
                                        id =>
                                        id.HasValue);

                        if (member is not null)
                        {
                            // The predicate dereferences StaffId with the null-forgiving operator,
                            // so every event returned for this campaign is expected to carry a
                            // staff id.
                            await foreach (var @event in
                                _schedules.Get(
                                    group.InstituteId,
                                    campaign.CampaignId,
                                    e => e.StaffId!.Value
                                        .Equals(
                                            member.Value)))
                            {
                                model.Add(@event);
                            }
                        }

                        break;
                    }
                    case nameof(Staff):
                    {
                        await foreach (var @event in
                            _schedules.Get(
                                group.InstituteId,
                                    campaign.CampaignId,
                                    e => e.GroupId!.Value
                                    .Equals(
                                        queryFilter.Id))
                        )
                        {
                            model.Add(@event);
                        }

                        break;
                    }
                }
            }
            else
            {
                switch (queryFilter.Entity)
                {
                    case nameof(Student):
                    {
                        // With the && and || precedence, this matches the group's lessons when the
                        // position kind is Students, or the first listed staff member's lessons
                        // when it is Staffs. Position must be non-null here.
                        await foreach (var @event in
                            _schedules.Get(
                                group.InstituteId,
                                campaign.CampaignId,
                                e => queryFilter.Position!.Kind.Equals(
                                    PositionKinds.Students) &&
                                     e.GroupId!.Value
                                         .Equals(
                                            group.GroupId!.Value) ||

                                     queryFilter.Position!.Kind
                                        .Equals(
                                            PositionKinds.Staffs) &&
                                     e.StaffId!.Value
                                         .Equals(
                                             group.Staffs
                                                 .FirstOrDefault()
                                                 ?.StaffId))
                        )
                        {
                            model.Add(@event);
                        }

                        break;
                    }
                    case nameof(Staff):
                    {
                        await foreach (var @event in
                            _schedules.Get(
                                group.InstituteId,
                                campaign.CampaignId,
                                e => e.GroupId!.Value
                                    .Equals(
                                        queryFilter.Id))
                        )
                        {
                            model.Add(@event);
                        }

                        break;
                    }
                }
            }
        }

        // The sort by date and then start time fixes the order of days and of slots within a day.
        // The grouping below keeps that order because Distinct and Where preserve sequence.
        var orderedStudyHours = model
            .OrderBy(e => e.EventDate)
            .ThenBy(e => e.StartAt)
            .ToList();

        // An empty model covers three cases: the group was missing, the entity matched no case, or
        // there were simply no lessons. All three get the same response.
        if (orderedStudyHours.Count == 0)
        {
            return new BadRequestObjectResult(
                R.There_are_no_time_available);
        }

        var timetableData = new List<DaySchedule>();

        foreach (var day in orderedStudyHours
                     .Select(e => e.EventDate.Date)
                     .Distinct())
        {
            var scheduleDay = new DaySchedule
            {
                Date = day
            };

            // Each event becomes its own time slot, even when several share a start time. Merging
            // overlapping lessons is left to the drawer.
            foreach (var scheduleEvent in orderedStudyHours
                         .Where(e =>
                             e.EventDate.Date == day.Date))
            {
                // Every gathered event is relabelled as a learning event whatever its stored type.
                // This mutates the streamed instances.
                scheduleEvent.EventType = ScheduleEventType.Learning;

                scheduleDay.Schedules.Add(new TimeSchedule
                {
                    Start = scheduleEvent.StartAt,
                    End = scheduleEvent.EndAt,
                    Events = [scheduleEvent]
                });
            }

            timetableData.Add(scheduleDay);
        }

        var pdf = await _builder
            .WithExportSettings(WithSchool(queryFilter!.CampaignId!))
            .WithModel(timetableData)
            .BuildAsync(Guid.CreateVersion7());

        // The file name carries the entity id and the campaign, for example "Weekly
        // Timetable_42_2024-2025.pdf" when Name resolves to that text.
        return new FileContentResult(pdf, MediaTypeNames.Application.Pdf)
        {
            FileDownloadName =
                $"{Name}_{queryFilter!.Id}_{queryFilter.Campaign}.pdf"
        };
    }
}
