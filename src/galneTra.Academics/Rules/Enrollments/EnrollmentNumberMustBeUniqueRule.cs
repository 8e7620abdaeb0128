/*
 * Rejects an enrollment whose number is already used by another enrollment in the same school. The
 * school is found through the enrollment's group and track. A second query then looks for a
 * matching number under that school and, on a hit, builds a message naming the holder.
 */
#nullable enable

using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Entities.Rules;
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.Models.Groups;

namespace galneTra.Academics.Rules.Enrollments;

/// <summary>
/// Ensures no two enrollments in the same school share the same enrollment number.
/// Skipped when an entry id is given or the number is empty.
/// </summary>
[Display(
    Name = nameof(EnrollmentNumberMustBeUniqueRule),
    Description = "Ensures_enrollment_numbers_are_unique_within_a_school",
    ResourceType = typeof(R))]
public class EnrollmentNumberMustBeUniqueRule : BaseRule<Enrollment>
{
    /// <summary>
    /// Queried twice per validation: once through Of&lt;Group&gt;() for the school, and once over
    /// enrollments for duplicates.
    /// </summary>
    private readonly IRepository<Enrollment> _repository;

    public EnrollmentNumberMustBeUniqueRule(IRepository<Enrollment> repository)
    {
        _repository = repository;
    }

    public override string Number => nameof(EnrollmentNumberMustBeUniqueRule);

    public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
    {
        // A non-null entry id makes the rule pass, so only calls without one are checked; a null
        // entity also passes.
        if (entity == null || entryId != null) return Error.Ok;
        if (entity.Number.IsEmpty()) return Error.Ok;

        // Get the school id from the enrollment's group's track
        var schoolId = await _repository.Of<Group>()
            .Where(g => g.Id == entity.GroupId)
            .Select(g => g.Track.SchoolId)
            .FirstOrDefaultAsync(token);

        // A zero school id is taken as unresolved, so the rule passes instead of comparing against
        // enrollments with no school.
        if (schoolId == 0) return Error.Ok; // can't resolve school — skip

        // Excluding the entity's own id stops a saved enrollment from matching itself; only the
        // first match's student and group names are projected for the message.
        var duplicate = await _repository
            .Where(e =>
                e.Number.Equals(entity.Number) &&
                e.Group.Track.SchoolId == schoolId &&
                e.Id != entity.Id)
            .Select(e => new
            {
                StudentFirstName  = e.Student.Account.FirstName,
                StudentLastName   = e.Student.Account.LastName,
                GroupName         = e.Group.Name
            })
            .FirstOrDefaultAsync(token);

        if (duplicate != null)
        {
            // Arguments fill the placeholders in order: {0} the number, {1} and {2} the student's
            // names, {3} the group name, {4} a line break.
            return new Error(string.Format(
                R.The_enrollment_number__0__is_already_in_use_by__1___2__enrolled_to__3___4__Please_choose_a_different_number_,
                entity.Number,
                duplicate.StudentFirstName,
                duplicate.StudentLastName,
                duplicate.GroupName,
                Environment.NewLine));
        }

        return Error.Ok;
    }
}
