/*
 * Blocks the id-only call for a student while any accepted, not-deleted enrollment remains, and
 * lists the affected group names in the error. It first loads the student's id and full name, then
 * reads enrollments through the repository's Of<Enrollment>. Unlike the group enrollment rule, it
 * does not check campaign end dates.
 */
using galneTra.Academics.ViewModels.Studies.Enums;
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.Academics.Rules.Students;

/// <summary>
/// Prevents deletion of a student who still has active enrollments.
/// </summary>
[Display(
    Name = "StudentCanNotDeleteWithActiveEnrollmentRule",
    Description = "Prevents_deletion_of_a_student_who_has_active_enrollments",
    ResourceType = typeof(galneTra.Academics.ViewModels.Resources.R))]
public class StudentCanNotDeleteWithActiveEnrollmentRule(
    IRepository<Student> repository) : BaseRule<Student>
{
    public override string Number => nameof(StudentCanNotDeleteWithActiveEnrollmentRule);

    public override async Task<IActionResult> ValidateAsync(Student? entity, long? entryId, CancellationToken token)
    {
        // A supplied entity or a missing id leaves nothing to check, so the call passes.
        if (entity != null || !entryId.HasValue)
            return Error.Ok;

        // Projects only the id and a display name made from the account's first and last names
        // joined by a space.
        var student = await repository
            .Where(s => s.Id == entryId.Value)
            .Select(s => new { s.Id, Name = s.Account.FirstName + " " + s.Account.LastName })
            .FirstOrDefaultAsync(token);

        // An id that matches no student passes instead of failing.
        if (student == null)
            return Error.Ok;

        var enrolledGroups = await repository.Of<Enrollment>(true)
            .Where(e => e.StudentId == student.Id
                        && e.DeletedOn == null
                        && e.Status == EnrollmentStatus.Accepted)
            .Select(e => e.Group.Name)
            .ToListAsync(token);

        if (enrolledGroups.Count > 0)
        {
            // Group names are joined with a comma and a space, for example "Math, Art".
            var groupNames = string.Join(", ", enrolledGroups);
            return new Error(string.Format(R.Can_not_delete_student__0__because_hes_currently_enrolled_to__1___Please_cancel_or_withdraw_the_enrollments_first_,
                student.Name,
                groupNames));
        }

        return Error.Ok;
    }
}
