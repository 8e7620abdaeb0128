/*
 * Validates a new enrollment by rejecting it when the student already holds a conflicting
 * enrollment. It looks up the target group's level, track and study system, then loads all of the
 * student's enrollments and filters them in memory by rules that depend on the study system. The
 * first enrollment that conflicts becomes a localized error that names the student.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Humanizer;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Rules.Enrollments;

using Models.Schools;
using Models.Groups;
using Microsoft.EntityFrameworkCore;

[Display(
    Name = nameof(R.StudentNotEnrolledToSameLevelAndTrackRule), 
    Description = nameof(R.Prevents_student_from_enrolling_to_same_level_and_track_when_already_enrolled), 
    ResourceType = typeof(R))]
public class StudentNotEnrolledToSameLevelAndTrackRule : BaseRule<Enrollment>
{
    /// <summary>
    /// Also used through Of&lt;Group&gt; and Of&lt;Student&gt; to query groups and students.
    /// </summary>
    private readonly IRepository<Enrollment> _repository;

    public StudentNotEnrolledToSameLevelAndTrackRule(IRepository<Enrollment> repository)
    {
        _repository = repository;
    }

    /// <summary>
    /// The rule is identified by its class name.
    /// </summary>
    public override string Number => nameof(StudentNotEnrolledToSameLevelAndTrackRule);

    public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
    {
       // Only new entries, with a null entryId, are checked; every other case passes.
       if (entity == null || entryId != null) return Error.Ok;

       // Get target group's level and track
       var group = await _repository.Of<Group>(true)
           .Where(g => g.Id == entity.GroupId)
           .Select(g => new { g.Id, g.Name, g.Level, g.TrackId, StudySystem = (StudySystem?)g.Track.EducationSystem.StudySystem })
           .FirstOrDefaultAsync(token);
       // When the group cannot be found, no conflict can be computed, so the enrollment passes.
       if (group == null) return Error.Ok;

        // Read once so that every campaign end date is compared with the same instant.
        var utcNow = DateTimeOffset.UtcNow;
       // All of the student's enrollments are fetched before filtering, so the conditions that
       // follow run in memory. The StudySystem cast is nullable so that a missing track or
       // education system yields null.
       var existingEnrollments = await _repository.Where(e => e.StudentId == entity.StudentId)
           .Select(e => new
           {
               e.GroupId,
               e.Status,
               GroupTrackId = e.Group.TrackId,
               GroupLevel = e.Group.Level,
               StudySystem = (StudySystem?)e.Group.Track.EducationSystem.StudySystem,
               CampaignEndsOn = e.Campaign.EndsOn,
               GroupName = e.Group.Name
           }).ToListAsync(token);

       // Per-class groups also conflict with any per-class enrollment whose campaign has not yet ended,
       // even in an unrelated group, level or track.
       var enrollments = group.StudySystem == StudySystem.PerClass ?
           existingEnrollments.Where(e => e.StudySystem == StudySystem.PerClass && (e.CampaignEndsOn > utcNow || e.GroupId == group.Id || (e.GroupTrackId == group.TrackId && e.GroupLevel == group.Level))).ToList() :
           existingEnrollments.Where(e => (e.StudySystem != StudySystem.PerModule && e.GroupId == group.Id) || (e.GroupTrackId == group.TrackId && e.GroupLevel == group.Level)).ToList();
        
        // An empty result means nothing conflicts.
        if (!enrollments.Any())return Error.Ok;

        // Only one conflict is reported, and the query sets no order, so which one is unspecified.
        var existing = enrollments.First();
        var student = await _repository.Of<Student>(true)
            .Where(s => s.Id == entity.StudentId)
            .Select(s => new { s.Account.FirstName, s.Account.LastName })
            .FirstOrDefaultAsync(token);

        // An unknown student passes instead of producing a message without a name.
        if (student == null) return Error.Ok;
        var studentName = $"{student.FirstName} {student.LastName}";

        // A conflict in a different group produces the same-level message, while a conflict in the
        // target group itself reports that enrollment's humanized status.
        return new Error(existing.GroupId != group.Id ?
            string.Format(R._0__is_enrolled___1___to__2__with_same_level_as__3_, studentName, existing.Status.Humanize(), existing.GroupName, group.Name)
            : string.Format(R._0__enrollment_to__1__is_currently__2_, studentName, group.Name, existing.Status.Humanize()));
    }
}
