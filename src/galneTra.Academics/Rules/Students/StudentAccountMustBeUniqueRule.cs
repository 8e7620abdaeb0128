/*
 * Checks that a new Student is not linked to the same account in the same school as another
 * student record. It reads the school id and the account's name and birth date through the
 * repository, then looks for one other student with the same account and school. It returns
 * Error.Ok unless that match exists and has no DeletedOn value.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities.Rules;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Rules.Students;

[Display(Name = "StudentCanNotCreateDuplicateRule",
    Description = "Prevents_creation_of_duplicate_students_with_same_account_in_same_school",
    ResourceType = typeof(R))]
public class StudentAccountMustBeUniqueRule(IRepository<Student> repository) : BaseRule<Student>
{
    /// <summary>
    /// The identifier is the class name, so renaming the class changes the rule's Number.
    /// </summary>
    public override string Number => nameof(StudentAccountMustBeUniqueRule);

    public override async Task<IActionResult> ValidateAsync(Student entity, long? entryId, CancellationToken token)
    {
        // Returns Ok without querying when there is no entity or when entryId has a value.
        if (entity is null || entryId.HasValue)
            return Error.Ok;

        // FirstAsync throws when no row matches, so SchoolId and AccountId must refer to existing
        // records.
        var school = await repository.Of<School>(true)
            .Where(o => o.Id == entity.SchoolId)
            .Select(o => new { o.Id })
            .FirstAsync(token);

        var account = await repository.Of<Account>(true)
            .Where(a => a.Id == entity.AccountId)
            .Select(a => new { a.FirstName, a.LastName, a.DateOfBirth })
            .FirstAsync(token);

        // Excluding the entity's own Id keeps a record from matching itself. Only the DeletedOn of
        // the first match is read.
        var _existing = await repository.Where(e => e.Id != entity.Id &&
                                                   e.AccountId == entity.AccountId &&
                                                   e.SchoolId == school.Id)
            .Select(e => new { e.DeletedOn })
            .FirstOrDefaultAsync(token);

        // A match with DeletedOn set is treated as removed and passes. The message shows the full
        // name and the short birth date, which is blank when DateOfBirth is null.
        if (_existing is not null && _existing.DeletedOn is null)
            return new Error(R.Duplicate_entry,
                string.Format(R.Student_with_account__0__born_on__1_d__already_exists,
                    $"{account.FirstName} {account.LastName}",
                    account.DateOfBirth?.ToShortDate()));

        return Error.Ok;
    }
}
