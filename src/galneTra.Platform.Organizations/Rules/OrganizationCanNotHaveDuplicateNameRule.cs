using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;

namespace galneTra.Platform.Organizations.Rules;

/// <summary>
/// Represents a rule that prevents updating an organization with a duplicate name
/// </summary>
[Display(
    Name = nameof(OrganizationCanNotHaveDuplicateNameRule),
    Description = nameof(Lang.Prevents_updating_organizations_with_duplicate_names_within_same_parent),
    ResourceType = typeof(Lang))]
public class OrganizationCanNotHaveDuplicateNameRule : BaseRule<Organization>
{
    private readonly IRepository<Organization> _repository;

    /// <summary>
    /// Initializes a new instance of the <see cref="OrganizationCanNotHaveDuplicateNameRule"/> class
    /// </summary>
    /// <param name="repository">Instance of data store repository</param>
    public OrganizationCanNotHaveDuplicateNameRule(IRepository<Organization> repository)
    {
        this._repository = repository;
    }

    /// <inheritdoc/>
    public override string Number => nameof(OrganizationCanNotHaveDuplicateNameRule);

    /// <summary>
    /// Validates the organization for duplicate names within the same parent
    /// </summary>
    /// <param name="entity">Instance of entity to be validated</param>
    /// <param name="entryId">Optional identifier of existing entry being updated</param>
    /// <param name="token">Task cancellation token</param>
    /// <returns>ActionResult indicating success or validation error</returns>
    public override async Task<IActionResult> ValidateAsync(Organization entity, 
        long? entryId, CancellationToken token)
    {
        // A null entity passes here, leaving null handling to other rules.
        if (entity is null)
        {
            return Error.Ok;
        }

        // A new organization has no id yet, so 0 stands in for "no entry" and no stored row is
        // excluded; on update the entry's own row is skipped so keeping its name is not a
        // duplicate.
        var entryIdValue = entryId ?? 0;

        // Names compare case-insensitively and only among live rows under the same parent, so
        // "Science" and "science" clash, while a soft-deleted organization's name can be reused.
        var exists = await this._repository.AnyAsync(e =>
                        e.Id != entryIdValue &&
                        e.DeletedOn == null &&
                        e.ParentId == entity.ParentId &&
                        e.Name.ToLower() == entity.Name.ToLower(),
                        token);

        if (!exists)
        {
            return Error.Ok;
        }

        // The message names the entity type through the localized resource, not the duplicate name
        // itself.
        var msg = string.Format(Lang.Update__0__with_same_name_exist, Lang.Organization);
        return new Error(msg);
    }
}
