/*
 * Rejects an enrollment when a different enrollment already has the same student, group and
 * campaign, and names that student and group in a localized error. The repository check runs only
 * when entryId is null.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Rules.Enrollments;

using Models.Groups;

[Display(
    Name = nameof(R.EnrollmentCanNotCreateDuplicateRule),
    Description = nameof(R.Prevents_creation_of_duplicate_enrollments_for_the_same_student_group_and_campaign),
    ResourceType = typeof(R))]
public class EnrollmentCanNotCreateDuplicateRule : BaseRule<Enrollment>
{
    private readonly IRepository<Enrollment> _repository;

    public EnrollmentCanNotCreateDuplicateRule(IRepository<Enrollment> repository)
    {
        _repository = repository;
    }

    public override string Number => nameof(EnrollmentCanNotCreateDuplicateRule);

    public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
    {
        // A null entity or any non-null entryId passes without querying the repository.
        if (entity == null || entryId != null) return Error.Ok;

        // Excluding the entity's own Id keeps a stored enrollment from counting as its own
        // duplicate.
        var duplicate = await _repository
            .Where(e => e.StudentId == entity.StudentId && e.GroupId == entity.GroupId && e.CampaignId == entity.CampaignId && e.Id != entity.Id)
            .Select(e => new { e.Student.Account.FirstName, e.Student.Account.LastName, GroupName = e.Group.Name })
            .FirstOrDefaultAsync(token);

        // Only the first match's names are read into the message, as first name, a space, then
        // last name.
        return duplicate == null
            ? Error.Ok
            : new Error(string.Format(R.Student__0__is_already_enrolled_in__1_, $"{duplicate.FirstName} {duplicate.LastName}", duplicate.GroupName));
    }
}
