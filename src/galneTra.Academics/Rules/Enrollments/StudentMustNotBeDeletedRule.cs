/*
 * Validates an enrollment by looking up its student through the enrollment repository and
 * rejecting it when that student's DeletedOn is set. The error message names the student's
 * account, and every other path returns Error.Ok.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Rules.Enrollments;

[Display(
    Name = nameof(StudentMustNotBeDeletedRule),
    Description = nameof(R.Prevents_enrolling_a_deleted_student),
    ResourceType = typeof(R)
)]
public class StudentMustNotBeDeletedRule : BaseRule<Enrollment>
{
    private readonly IRepository<Enrollment> _repository;

    public StudentMustNotBeDeletedRule(IRepository<Enrollment> repository)
    {
        _repository = repository;
    }

    public override string Number => nameof(StudentMustNotBeDeletedRule);

    public override async Task<IActionResult> ValidateAsync(
        Enrollment entity, long? entryId, CancellationToken token)
    {
        // The check runs only when entryId is null. A null entity also passes.
        if (entity == null || entryId != null)
            return Error.Ok;

        // Only DeletedOn and a display name are fetched. The name joins the account's first and
        // last names with one space, so "Ana" and "Li" give "Ana Li".
        var student = await _repository
            .Of<Student>(true)
            .Where(s => s.Id == entity.StudentId)
            .Select(s => new
            {
                s.DeletedOn,
                AccountFullName = s.Account.FirstName + " " + s.Account.LastName,
            })
            .FirstOrDefaultAsync(token);

        // A StudentId that matches no student row passes this rule.
        if (student == null)
            return Error.Ok;

        // Any non-null DeletedOn counts as deleted, whatever its value.
        if (student.DeletedOn != null)
            return new Error(string
                .Format(R._0__is_deleted, student.AccountFullName));

        return Error.Ok;
    }
}
