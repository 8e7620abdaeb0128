/*
 * Builds the weekly timetable PDF for a student, staff member or group and returns it as a file
 * download. It finds the Monday of the week, queries the schedule controller once for each of the
 * seven days, sorts the events and groups them by date into DaySchedule entries. It then gives the
 * injected TimetableBuilder the data, plus the group, campaign and school models when they are
 * found, and the request query options, before exporting into memory. If no events are found, a
 * bad request with a message is returned.
 */
using System.Net.Mime;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.Scheduling;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Reporting.Reports.Finance
    .Timetable;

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

    /// <summary>
    /// Only these three owner kinds are listed; GenerateAsync forwards the filter's entity kind to
    /// the schedule query unchanged.
    /// </summary>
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

        // The timetable covers the week (Monday to Sunday) holding the filter's start date, or
        // today without one, for the requested student, staff member or group.
        var start = (queryFilter.StartOn ?? DateTimeOffset.Now).Date;
        // Shifts DayOfWeek so that Monday maps to 0 and Sunday to 6, for example Thursday (4)
        // gives (4+6)%7 = 3 days back. The resulting DateTime has no offset of its own, so the
        // DateTimeOffset constructor treats it as local time.
        var monday = new DateTimeOffset(start.AddDays(-(((int)start.DayOfWeek + 6) % 7)));

        // EntityId takes precedence over Id. Without an id or entity kind, nothing is queried, the
        // list stays empty, and the request ends in the bad request below.
        if ((queryFilter.EntityId ?? queryFilter.Id) is { } ownerId && queryFilter.Entity is { } entity)
        {
            for (var day = 0; day < 7; day++)
            {
                await foreach (var @event in _schedules.Query(ownerId, monday.AddDays(day), entity, token))
                {
                    model.Add(@event);
                }
            }
        }

        var orderedStudyHours = model
            .OrderBy(e => e.EventDate)
            .ThenBy(e => e.StartAt)
            .ToList();

        if (orderedStudyHours.Count == 0)
        {
            return new BadRequestObjectResult(
                R.There_are_no_time_available);
        }

        var timetableData = new List<DaySchedule>();

        // One DaySchedule is made per distinct calendar date in ascending order, so days with no
        // events get no column. The name comes from the "dddd" format in the current culture.
        foreach (var day in orderedStudyHours
                     .Select(e => e.EventDate.Date)
                     .Distinct())
        {
            // Each event keeps its own time slot, even when several share a start time. Merging
            // overlapping lessons is left to the drawer.
            timetableData.Add(new DaySchedule
            {
                Name = day.ToString("dddd"),
                Color = string.Empty,
                ScheduleDate = day,
                ScheduleEvents = new(orderedStudyHours.Where(e => e.EventDate.Date == day))
            });
        }

        // Looked up only when a campaign id is given; the cast to long throws if the id does not
        // fit.
        var campaign = queryFilter.CampaignId is { } campaignId
            ? await _repository.Of<galneTra.Platform.Models.Organizations.Campaigns.Campaign>()
                .FirstOrDefaultAsync(e => e.Id == (long)campaignId, token)
            : null;

        // The builder is an injected, shared instance, so all With and SetOption calls must happen
        // before Export, which reads what was set.
        _builder.With(timetableData);
        // The title block shows with the group asked for, or the group whose timetable this is.
        if ((queryFilter.GroupId ?? (queryFilter.Entity == EntityKind.Of<Group>() ? queryFilter.EntityId ?? queryFilter.Id : null)) is { } groupId &&
            await _repository.Of<Group>().Include(e => e.Track).FirstOrDefaultAsync(e => e.Id == (long)groupId, token) is { } group)
        {
            _builder.With(_mapper.Map<galneTra.Academics.ViewModels.Branches.Groups.GroupModel>(group));
        }
        if (campaign is not null) _builder.With(_mapper.Map<galneTra.Platform.ViewModels.Organizations.Campaigns.CampaignModel>(campaign));
        if (queryFilter.SchoolId is { } schoolId &&
            await _repository.Of<School>().Include(e => e.Organization).FirstOrDefaultAsync(e => e.Id == (long)schoolId, token) is { } school)
        {
            _builder.With(_mapper.Map<galneTra.Academics.ViewModels.Schools.Forms.SchoolModel>(school));
        }
        _builder.SetOption(_httpContextAccessor.HttpContext?.Request.Query);

        // Export writes the whole PDF into memory, and ToArray copies it out before the stream is
        // disposed at the end of the method.
        using var output = new MemoryStream();
        await _builder.Export(output, token);
        var pdf = output.ToArray();

        // With no campaign, the last part of the name is empty, giving for example "Weekly
        // Timetable_42_.pdf" when Name is that text and Id is 42.
        return new FileContentResult(pdf, MediaTypeNames.Application.Pdf)
        {
            FileDownloadName =
                $"{Name}_{queryFilter!.Id}_{campaign?.Name}.pdf"
        };
    }
}
