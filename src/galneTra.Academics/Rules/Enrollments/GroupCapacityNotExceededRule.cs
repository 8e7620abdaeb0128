/*
 * Rejects a new enrollment when its group already has as many accepted enrollments in running
 * campaigns as its capacity allows. ValidateAsync loads the student's name and the group's name
 * and capacity through the shared repository. It then counts the matching enrollments and returns
 * either Error.Ok or an Error with a formatted message. A missing student, a missing group or a
 * zero capacity all pass.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Models.Shared.Rules;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Rules.Enrollments;

[Display(
    Name = nameof(GroupCapacityNotExceededRule),
    Description = nameof(galneTra.Academics.ViewModels.Resources.R.Ensures_group_enrollment_capacity_is_not_exceeded),
    ResourceType = typeof(galneTra.Academics.ViewModels.Resources.R))]
public class GroupCapacityNotExceededRule : DbRule<Enrollment>
{
    public GroupCapacityNotExceededRule(IRepository<Enrollment> repository) : base(repository)
    {
    }

    /// <summary>
    /// The rule number is the class name itself, the same as the Display name above.
    /// </summary>
    public override string Number => nameof(GroupCapacityNotExceededRule);

    public override async Task<IActionResult> ValidateAsync(
        Enrollment entity,
        long? entryId,
        CancellationToken token)
    {
        // An entry id means an existing enrollment is being saved, so only new enrollments are
        // checked; a null entity also passes.
        if (entity is null || entryId.HasValue)
        {
            return Error.Ok;
        }

        // Only the concatenated full name is used, and only in the error message.
        var student = await _repository
            .Of<Student>(true)
            .Where(s => s.Id == entity.StudentId)
            .Select(s => new
            {
                s.Id,
                Name = s.Account.FirstName + " " + s.Account.LastName
            })
            .FirstOrDefaultAsync(token);

        if (student is null)
        {
            return Error.Ok;
        }

        var group = await _repository
            .Of<Group>(true)
            .Where(g => g.Id == entity.GroupId)
            .Select(g => new
            {
                g.Id,
                g.Name,
                g.Capacity
            })
            .FirstOrDefaultAsync(token);

        // A capacity of 0 is treated as no limit, so the count is skipped.
        if (group is null || group.Capacity is 0)
        {
            return Error.Ok;
        }

        // Taken once so every campaign end date is compared with the same instant; a campaign
        // ending exactly now still counts.
        var utcNow = DateTimeOffset.UtcNow;

        // Counts only enrollments with status Accepted, not deleted, whose campaign has not ended yet;
        // the entity being validated is not counted.
        var activeEnrollmentsCount = await _repository
            .Where(e =>
                e.GroupId == entity.GroupId &&
                (e.Campaign.EndsOn == null || e.Campaign.EndsOn >= utcNow) &&
                (int)e.Status == (int)EnrollmentStatus.Accepted &&
                e.DeletedOn == null)
            .CountAsync(token);

        // With capacity 30 and 30 accepted enrollments, the group is full and a further request
        // gets the error; the message arguments are student name, group name and capacity, in that
        // order.
        return activeEnrollmentsCount >= group.Capacity
            ? new Error(
                string.Format(
                    R.Cannot_enroll__0__in__1___Capacity_of__2__students_reached,
                    student.Name,
                    group.Name,
                    group.Capacity))
            : Error.Ok;
    }
}
