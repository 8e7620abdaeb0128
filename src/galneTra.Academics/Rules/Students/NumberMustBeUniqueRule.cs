/*
 * Rejects a student whose non-empty number is already held by another student of the same school,
 * and names that student in the error. One query filters by number, school and a different id, and
 * projects only the holder's account first and last names.
 */
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Rules.Students;

[Display(Name = nameof(R.NumberMustBeUniqueRule), Description = nameof(R.Ensures_student_numbers_are_unique_within_a_school), ResourceType = typeof(R))]
public class NumberMustBeUniqueRule(IRepository<Student> repository) : BaseRule<Student>
{
    private readonly IRepository<Student> _repository = repository;

    public override string Number => nameof(NumberMustBeUniqueRule);

    public override async Task<IActionResult> ValidateAsync(Student entity, long? entryId, CancellationToken token)
    {
        if (entity is null)
            return Error.Ok;

        if (entity.Number.IsEmpty())
            return Error.Ok;

        // This is the id to exclude, so a student being edited does not clash with its own stored
        // row. entryId wins when given: entryId 12 excludes student 12 even if entity.Id differs.
        long currentStudentId = entryId ?? entity.Id;

        // Check for duplicate student number within the same school
        var existingStudent = await _repository
            .Where(s => s.Number.Equals(entity.Number) && s.SchoolId == entity.SchoolId && s.Id != currentStudentId)
            .Select(s => new
            {
                s.Account.FirstName,
                s.Account.LastName
            })
            .FirstOrDefaultAsync(token);

        if (existingStudent is not null)
        {
            // Fills the localized message with the number, first name, last name and a line break,
            // in that order.
            return new Error(string.Format(
                R.The_student_number__0__is_already_in_use_by__1___2___3__Please_choose_a_different_number_,
                entity.Number,
                existingStudent.FirstName,
                existingStudent.LastName,
                Environment.NewLine));
        }

        return Error.Ok;
    }
}
