using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;

namespace galneTra.Platform.Organizations.Rules;

/// <summary>
/// Represents a rule that prevents team creation 
/// with a name already associated in same organization
/// </summary>
[Display(
    Name = nameof(TeamCanNotCreateWithDuplicateNameRule),
    Description = nameof(Lang.Prevents_creation_of_teams_with_duplicate_names_within_same_organization_and_parent),
    ResourceType = typeof(Lang))]
public class TeamCanNotCreateWithDuplicateNameRule : BaseRule<Team>
{
    private readonly IRepository<Team> _repository;

    /// <summary>
    /// Initializes a new instance of the <see cref="TeamCanNotCreateWithDuplicateNameRule"/> class
    /// </summary>
    /// <param name="repository">Instance of data store repository</param>
    public TeamCanNotCreateWithDuplicateNameRule(IRepository<Team> repository)
    {
        this._repository = repository;
    }

    /// <inheritdoc/>
    public override string Number => nameof(TeamCanNotCreateWithDuplicateNameRule);

    /// <summary>
    /// Validates a team for creation with a name already associated in the same organization
    /// </summary>
    /// <param name="entity">Instance of entity to be validated</param>
    /// <param name="entryId">Optional identifier of existing entry being updated</param>
    /// <param name="token">Task cancellation token</param>
    /// <returns>Success result if validation passes, otherwise an error result</returns>
    public override async Task<IActionResult> ValidateAsync(Team entity, long? entryId, CancellationToken token)
    {
        // Only creation is checked; an update that renames a team into a clash passes this rule.
        if (entryId.HasValue)
        {
            // Skip validation for updates
            return Error.Ok;
        }

        // Uniqueness is scoped to organization and parent together, so the same name may appear
        // under different parents; a null ParentId matches other top-level teams, and names
        // compare case-insensitively.
        var exists = await this._repository.AnyAsync(e => 
                        e.OrganizationId == entity.OrganizationId && 
                        e.ParentId == entity.ParentId &&
                        e.Name.ToLower() == entity.Name.ToLower(), token);

        if (!exists)
        {
            return Error.Ok;
        }

        // The incoming name is shown as entered, which may differ in case from the stored one it
        // clashed with.
        var msg = string.Format(Lang.A_team_with_the_name___0___already_exists_, entity.Name);

        return new Error(msg);
    }
}
