/*
 * Checks a new enrollment against the student's other accepted, undeleted enrollments in groups of
 * a different section, and rejects it unless the student has finished each of those tracks. What
 * counts as finished depends on the track's study system. Per-module tracks need an ended,
 * accepted enrollment in the track's highest-level group. All other tracks need every non-optional
 * group of the track to be ended. The first unfinished track stops the check with an error naming
 * the student and the requested group.
 */
using galneTra.Academics.ViewModels.Studies.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Rules;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Academics.Rules.Enrollments;

[Display(
    Name = nameof(StudentNotOnParallelSectionRule),
    Description = nameof(R.Prevents_student_from_enrolling_to_different_section_when_currently_enrolled),
    ResourceType = typeof(R))]
public class StudentNotOnParallelSectionRule
    : DbRule<Enrollment>
{
    public StudentNotOnParallelSectionRule(IRepository<Enrollment> repository)
        : base(repository)
    {
    }

    /// <summary>
    /// Number returns the class's own name, the same value the Display attribute uses as Name.
    /// </summary>
    public override string Number => nameof(StudentNotOnParallelSectionRule);

    public override async Task<IActionResult> ValidateAsync(
        Enrollment? entity,
        long? entryId,
        CancellationToken token)
    {
        // Only brand-new enrollments are checked: a call with an entryId, or with no entity,
        // passes at once.
        if (entity is null || entryId is not null)
            return Error.Ok;

        // If the student or the requested group is not found, the rule returns Ok rather than an
        // error, so this rule never reports a missing reference.
        var student = await _repository.Of<Student>(true)
            .Where(s => s.Id == entity.StudentId)
            .Select(s => new { s.Id, Name = s.Account.FirstName + " " + s.Account.LastName })
            .FirstOrDefaultAsync(token);

        if (student is null)
            return Error.Ok;

        var group = await _repository.Of<Group>(true)
            .Where(g => g.Id == entity.GroupId)
            .Select(g => new { g.Id, g.Name, SectionId = g.SectionId, TrackId = g.TrackId })
            .FirstOrDefaultAsync(token);

        if (group is null)
            return Error.Ok;

        // A single timestamp is taken here so that every "campaign already ended" test in the loop
        // compares against the same instant.
        var utcNow = DateTimeOffset.UtcNow;

        // Only enrollments whose group lies in a different section from the requested group count
        // as conflicts; enrollments in the same section never block this rule.
        var currentEnrollments = await _repository.Where(
            e => e.StudentId == entity.StudentId &&
                 e.Group.SectionId != group.SectionId &&
                 e.Status == EnrollmentStatus.Accepted &&
                 e.DeletedOn == null)
            .Select(e => new
            {
                GroupId = e.GroupId,
                TrackId = e.Group.TrackId,
                StudySystem = (StudySystem?)e.Group.Track.EducationSystem.StudySystem,
                CampaignEndsOn = e.Campaign.EndsOn
            })
            .ToListAsync(token);

        if (!currentEnrollments.Any())
            return Error.Ok;

        var trackIds = currentEnrollments
            .Select(e => e.TrackId)
            .Distinct()
            .ToList();

        // An enrollment whose track is not returned by this query is skipped in the loop below and
        // cannot block.
        var tracks = await _repository.Of<Track>(true)
            .Where(t => trackIds.Contains(t.Id))
            .Select(t => new { t.Id })
            .ToListAsync(token);

        foreach (var enrollment in currentEnrollments)
        {
            var track = tracks.FirstOrDefault(t => t.Id == enrollment.TrackId);
            if (track is null)
                continue;

            // A null study system falls through to the else branch and is judged by the
            // required-group count.
            if (enrollment.StudySystem == StudySystem.PerModule)
            {
                // The track's top group is the one with the largest Level; groups that tie on
                // Level have no defined order.
                var highestLevelGroup = await _repository.Of<Group>(true)
                    .Where(g => g.TrackId == enrollment.TrackId)
                    .OrderByDescending(g => g.Level)
                    .Select(g => (long?)g.Id)
                    .FirstOrDefaultAsync(token);

                // Because of the short-circuit, no enrollment query runs when the track has no
                // groups; the result is then false, which blocks the new enrollment.
                var isOnHighestLevel = highestLevelGroup.HasValue &&
                    await _repository.AnyAsync(
                        e => e.StudentId == entity.StudentId &&
                             e.Group.TrackId == enrollment.TrackId &&
                             e.Campaign.EndsOn < utcNow &&
                             (int)e.Status == (int)EnrollmentStatus.Accepted &&
                             e.GroupId == highestLevelGroup.Value,
                        token);

                if (!isOnHighestLevel)
                    return new Error(
                        string.Format(
                            R.Student__0__cannot_enroll_in__1___Already_enrolled_in_another_section,
                            student.Name,
                            group.Name));
            }
            else
            {
                // A track with no non-optional groups gives 0 here, and 0 completed is not below
                // 0, so such a track never blocks.
                var enrollmentCount = await _repository.Of<Group>(true)
                    .Where(g => g.TrackId == enrollment.TrackId && (int)g.Requirement != (int)Requirement.Optional)
                    .CountAsync(token);

                // Counts the distinct non-optional groups of this track in which the student has
                // an active enrollment whose campaign has already ended; a retaken group counts once.
                var completedCount = await _repository.Where(
                    e => e.StudentId == entity.StudentId &&
                         e.Group.TrackId == enrollment.TrackId &&
                         (int)e.Group.Requirement != (int)Requirement.Optional &&
                         (int)e.Status == (int)EnrollmentStatus.Accepted &&
                         e.Campaign.EndsOn < utcNow)
                    .Select(e => e.GroupId).Distinct().CountAsync(token);

                // Both counts refer to the same track, so e.g. 4 required groups and 3 of them
                // ended blocks the new enrollment, while all 4 lets this track pass.
                if (completedCount < enrollmentCount)
                    return new Error(
                        string.Format(
                            R.Student__0__cannot_enroll_in__1___Already_enrolled_in_another_section,
                            student.Name,
                            group.Name));
            }
        }

        // This line is reached only when the track of every conflicting enrollment counts as
        // finished or was skipped.
        return Error.Ok;
    }
}
