/*
 * Four validation rules for Group entities, each a BaseRule<Group>. Each one acts on a different
 * mix of arguments: an entity with no entry id, an entity with or without an id, or only an id.
 * Three of them query the injected repository, while the empty-name rule only looks at the entity.
 * A rule returns Error.Ok to pass, or an Error that carries a localized message from R.
 */
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Academics.Models.Groups;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Rules.Groups;

[Display(
    Name = "GroupCanNotCreateWithDuplicateNameRule",
    Description = "Prevents_creation_of_groups_with_duplicate_names_within_the_same_track",
    ResourceType = typeof(galneTra.Academics.ViewModels.Resources.R))]
public class GroupCanNotCreateWithDuplicateNameRule(
    IRepository<Group> repository) : BaseRule<Group>
{
    /// <summary>
    /// Number returns the class name as the rule's identifier, and every rule here follows the same
    /// pattern.
    /// </summary>
    public override string Number => nameof(GroupCanNotCreateWithDuplicateNameRule);

    public override async Task<IActionResult> ValidateAsync(Group? entity, long? entryId, CancellationToken token)
    {
        // Any call with an entry id passes at once, so the name check runs only when no id is
        // given.
        if (entryId.HasValue)
            return Error.Ok;
        // A clash needs the same TrackId and an equal Name, so groups in different tracks may
        // share a name.
        if (await repository.AnyAsync(e => e.TrackId == entity.TrackId &&
                                      e.Name.Equals(entity.Name), token))
            return new Error(R.Group_with_same_name_and_level_exist__Please_chose_another_name_);
        return Error.Ok;
    }
}


[Display(
    Name = "GroupCanNotCreateWithDuplicateNumberRule",
    Description = "Prevents_creation_of_groups_with_duplicate_numbers_within_the_same_track",
    ResourceType = typeof(galneTra.Academics.ViewModels.Resources.R))]
public class GroupCanNotCreateWithDuplicateNumberRule(
    IRepository<Group> repository) : BaseRule<Group>
{
    public override string Number => nameof(GroupCanNotCreateWithDuplicateNumberRule);

    public override async Task<IActionResult> ValidateAsync(Group? entity, long? entryId, CancellationToken token)
    {
        // With no entity there is no number to compare, so the call passes. Otherwise the check
        // runs whether or not an entry id is given.
        if (entity == null)
            return Error.Ok;
        // Both sides are lowercased, so "A1" and "a1" collide. Leaving out the entity's own Id
        // lets an existing group keep its number when it is saved again.
        if (await repository.AnyAsync(e => e.TrackId == entity.TrackId && 
                                      e.Id != entity.Id && 
                                      e.Number.ToLower() == entity.Number.ToLower(), token))
        {
            // The same filter runs a second time to fetch the clashing group, so its name can go
            // into the message.
            var group = await repository
                .Where(e => e.TrackId == entity.TrackId && e.Id != entity.Id && 
                            e.Number.ToLower() == entity.Number.ToLower())
                .FirstAsync(token);
            // The placeholders take the other group's name, the requested number and a line break.
            return new Error(string.Format(R.ValidateAsync__0__already_has_the_number__1___2_Group_numbers_must_be_unique_within_the_same_track_, group?.Name, entity.Number, Environment.NewLine));
        }
        return Error.Ok;
    }
}


[Display(
    Name = "GroupCanNotDeleteWithActiveEnrollmentsRule",
    Description = "Prevents_deletion_of_groups_that_have_active_enrolled_students",
    ResourceType = typeof(galneTra.Academics.ViewModels.Resources.R))]
public class GroupCanNotDeleteWithActiveEnrollmentsRule(
    IRepository<Group> repository) : BaseRule<Group>
{
    public override string Number => nameof(GroupCanNotDeleteWithActiveEnrollmentsRule);

    public override async Task<IActionResult> ValidateAsync(Group? entity, long? entryId, CancellationToken token)
    {
        // Only a call with an entry id and no entity is checked.
        if (entity != null || !entryId.HasValue)
            return Error.Ok;
        var utcNow = DateTimeOffset.UtcNow;
        // Counts accepted, not-deleted enrollments in this group whose campaign ends after now.
        // For example, two accepted enrollments where one campaign ended yesterday give a count of
        // 1, which blocks the call.
        var activeCount = await repository.Of<Enrollment>(true)
            .CountAsync(e => e.GroupId == entryId &&
                             e.DeletedOn == null &&
                             e.Status == EnrollmentStatus.Accepted &&
                             e.Campaign!.EndsOn > utcNow, token);
        if (activeCount > 0)
            return new Error(
                string.Format(galneTra.Academics.ViewModels.Resources.R.GroupsService_Can_not_delete_group__because__0__students_are_currently_enrolled_to_it_, activeCount)
            );
        return Error.Ok;
    }
}


[Display(
    Name = "GroupNameCanNotBeEmptyRule",
    Description = "Validates_that_the_group_name_is_not_empty_during_updates",
    ResourceType = typeof(galneTra.Academics.ViewModels.Resources.R))]
public class GroupNameCanNotBeEmptyRule : BaseRule<Group>
{
    public override string Number => nameof(GroupNameCanNotBeEmptyRule);

    public override Task<IActionResult> ValidateAsync(Group? entity, long? entryId, CancellationToken token)
    {
        // Only validates during updates (entryId is present)
        if (entity == null || !entryId.HasValue)
            return Task.FromResult<IActionResult>(Error.Ok);

        return Task.FromResult<IActionResult>(entity.Name.IsEmpty() 
            ? new Error(galneTra.Academics.ViewModels.Resources.R.Group_name_can_not_be_empty) 
            : Error.Ok);
    }
}
