/*
 * Blocks creating a discipline whose number already appears on a discipline in the same group as
 * its first course, while updates pass without a check. The group is reached through the new
 * discipline's first course. The repository query then scans every course of that group for a
 * discipline number that matches without regard to case.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Rules;

[Display(Name = nameof(R.DisciplineCanNotCreateWithDuplicateNumberRule), Description = nameof(R.Prevents_creation_of_disciplines_with_duplicate_numbers_within_the_same_group), ResourceType = typeof(R))]
public class DisciplineCanNotCreateWithDuplicateNumberRule(IRepository<Discipline> repository) : BaseRule<Discipline>
{
    private readonly IRepository<Discipline> _repository = repository;
    public override string Number => nameof(DisciplineCanNotCreateWithDuplicateNumberRule);
    
    public override async Task<IActionResult> ValidateAsync(Discipline entity, long? entryId, CancellationToken token)
    {
        // For updates, allow the same discipline number
        if (entryId != null)
            return Error.Ok;

        // Get the course to validate its group
        Course course = entity.Courses.FirstOrDefault()!;
        // A discipline without courses has no group to compare against, so it passes.
        if (course is null)
            return Error.Ok;

        // Check if any other discipline in the same group has the same discipline number
        string number = entity.Number.IsEmpty() ? entity.Name : entity.Number;
        // An empty number falls back to the name, so a discipline with no number and the name
        // "Algebra" is compared as "algebra". Stored disciplines are compared by their number
        // only.
        string disciplineNumberLower = number.ToLower();
        var existingDisciplines = await _repository.Of<Group>(true)
            .Where(g => g.Id == course.GroupId)
            .SelectMany(g => g.Courses)
            .Select(c => c.Discipline.Number.ToLower())
            .AnyAsync(number => number == disciplineNumberLower, token);

        return existingDisciplines
            ? new Error(R.Discipline_with_same_code_exist)
            : Error.Ok;
    }
}
