using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;

namespace galneTra.Platform.Organizations.Rules;

/// <summary>
/// Rule that prevents creation of Program with duplicate name within same organization
/// </summary>
[Display(
    Name = nameof(ProgramCanNotCreateWithDuplicateNameRule),
    Description = nameof(Lang.Prevents_creation_of_programs_with_duplicate_names_within_same_organization),
    ResourceType = typeof(Lang))]
public class ProgramCanNotCreateWithDuplicateNameRule : BaseRule<Program>
{
    private readonly IRepository<Program> _repository;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgramCanNotCreateWithDuplicateNameRule"/> class
    /// </summary>
    /// <param name="repository">Instance of data store repository</param>
    public ProgramCanNotCreateWithDuplicateNameRule(IRepository<Program> repository)
    {
        this._repository = repository;
    }

    /// <inheritdoc/>
    public override string Number => nameof(ProgramCanNotCreateWithDuplicateNameRule);

    /// <summary>
    /// Validates that a program can be created without duplicate names within the same organization
    /// </summary>
    /// <param name="entity">Instance of entity to be validated</param>
    /// <param name="entryId">Optional identifier of existing entry being updated</param>
    /// <param name="token">Task cancellation token</param>
    /// <returns>ActionResult indicating success or validation error</returns>
    public override async Task<IActionResult> ValidateAsync(Program entity, 
        long? entryId, CancellationToken token)
    {
        // Only creation is checked; renaming an existing program into a clash is not caught by
        // this rule.
        if (entryId.HasValue)
        {
            // Skip validation for updates
            return Error.Ok;
        }

        // Unlike the organization and team rules, this comparison is exact on case as written and
        // does not filter on DeletedOn, so it depends on whatever filtering the repository
        // applies.
        var exists = await this._repository.AnyAsync(e =>
                        e.Name == entity.Name && 
                        e.OrganizationId == entity.OrganizationId, 
                        token);

        if (!exists)
        {
            return Error.Ok;
        }

        // The organization name is fetched only after a clash is found, so the lookup cost is paid
        // only on the error path; it may be null if no organization matches.
        var organizationName = await _repository.Of<Organization>(true)
                    .Where(e => e.Id == entity.OrganizationId)
                    .Select(e => e.Name)
                    .FirstOrDefaultAsync(token);

        // The program label comes from the resource manager by the type name, so the resource file
        // must hold a "Program" key.
        var msg = string.Format(Lang.Add__0__with_same_name_exist_for__1_, 
            Lang.ResourceManager.GetString(nameof(Program)), 
            organizationName);

        return new Error(msg);
    }
}
