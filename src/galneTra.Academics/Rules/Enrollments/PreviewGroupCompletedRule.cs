/*
 * Checks that a student has finished the prerequisite for the group they are enrolling in. It
 * loads the student, the group with its track's study system, and the student's accepted
 * enrollments with their campaign end dates, then branches on the study system. Per-module groups
 * need their own preview group completed. Per-class groups need any group one level lower in the
 * same track completed. Missing records, or a study system that is neither, pass with Error.Ok.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Models.Shared.Rules;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Rules.Enrollments;

[Display(Name = "PreviewGroupCompletedRule", Description = "Ensures_student_completed_prerequisite_group_before_enrolling", ResourceType = typeof(R))]
public class PreviewGroupCompletedRule(IRepository<Enrollment> repository) : DbRule<Enrollment>(repository)
{
    public override string Number => "PreviewGroupCompletedRule";

    public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
    {
        // The check runs only when entryId has no value; a null entity passes.
        if (entity == null || entryId.HasValue) return Error.Ok;

        var student = await _repository.Of<Student>().Where(s => s.Id == entity.StudentId).Select(s => new { s.Id, Name = s.Account.FirstName + " " + s.Account.LastName }).FirstOrDefaultAsync(token);
        if (student == null) return Error.Ok;

        // The study system is projected as nullable, so a null value falls to the default branch
        // and passes.
        var group = await _repository.Of<Group>().Where(g => g.Id == entity.GroupId).Select(g => new { g.Id, g.Name, g.Level, g.PreviewGroupId, PreviewGroupName = g.PreviewGroup.Name, StudySystem = (StudySystem?)g.Track.EducationSystem.StudySystem, TrackId = g.Track.Id }).FirstOrDefaultAsync(token);
        if (group == null) return Error.Ok;

        var utcNow = DateTimeOffset.UtcNow;
        // An enrollment counts as completed only if its campaign end is set and earlier than
        // utcNow; an end date of yesterday counts, a missing or future one does not.
        var enrollments = await _repository.Where(e => e.StudentId == entity.StudentId && e.Status == EnrollmentStatus.Accepted).Select(e => new { e.GroupId, e.Campaign.EndsOn }).ToListAsync(token);

        switch (group.StudySystem)
        {
            case StudySystem.PerModule:
                {
                    // A per-module group with no preview group has no prerequisite.
                    if (!group.PreviewGroupId.HasValue) return Error.Ok;

                    var completed = enrollments.Any(e => e.GroupId == group.PreviewGroupId && e.EndsOn.HasValue && e.EndsOn.Value < utcNow);
                    if (!completed)
                        return new Error(string.Format(R.Cannot_enroll_in__0__Must_complete__1__first, student.Name, group.Name, student.Name, group.PreviewGroupName ?? string.Empty));
                    return new OkObjectResult(string.Format(R.Completed__0_, group.PreviewGroupName ?? string.Empty));
                }

            case StudySystem.PerClass:
                {
                    // For a group at level 3, this collects the level 2 groups of the same track,
                    // and the message names the ordinal of 2.
                    var previewClassIds = await _repository.Of<Group>().Where(g => g.TrackId == group.TrackId && g.Level == group.Level - 1).Select(g => g.Id).ToListAsync(token);

                    // If there is no lower level, this counts as a first enrollment and passes.
                    if (previewClassIds.Count == 0) return new OkObjectResult(R.First_Enrollment);

                    var completed = enrollments.Any(e => e.EndsOn.HasValue && e.EndsOn.Value < utcNow && previewClassIds.Contains(e.GroupId));
                    if (!completed)
                        return new Error(string.Format(R.Cannot_enroll_in__0__Must_complete__1__first, student.Name, group.Name, student.Name, $"{(group.Level - 1).Ordinalize(GrammaticalGender.Feminine).Titleize()} {R.Grade}"));

                    return new OkObjectResult(string.Format(R.Completed__0_, $"{(group.Level - 1).Ordinalize(GrammaticalGender.Feminine).Titleize()} {R.Grade}"));
                }

            default:
                return Error.Ok;
        }
    }
}
