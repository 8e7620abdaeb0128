/*
 * Rejects creating a track whose name matches an existing track in the same school. Any call with
 * an entry id, which marks an update, passes unchecked. The check is a single AnyAsync over the
 * repository on school id and exact name.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Rules;

[Display(Name = nameof(R.TrackCanNotCreateWithDuplicateNameRule), Description = nameof(R.Prevents_creation_of_tracks_with_duplicate_names_within_the_same_school), ResourceType = typeof(R))]
public class TrackCanNotCreateWithDuplicateNameRule(IRepository<Track> repository) : BaseRule<Track>
{
    private readonly IRepository<Track> _repository = repository;
    /// <summary>
    /// The rule number is the class name itself, so renaming the class changes this identifier.
    /// </summary>
    public override string Number => nameof(TrackCanNotCreateWithDuplicateNameRule);

    public override async Task<IActionResult> ValidateAsync(Track entity, long? entryId, CancellationToken token)
    {
        // For updates, allow the same track name in the same school
        if (entryId != null)
            return Error.Ok;

        // Check if any other track in the same school has the same name
        bool trackExists = await _repository
            .AnyAsync(e => e.SchoolId == entity.SchoolId &&
                          e.Name.Equals(entity.Name), token);

        // A match yields the localized error result, otherwise Error.Ok lets the create continue.
        return trackExists
            ? new Error(R.Track_with_same_name_and_cycle_exist)
            : Error.Ok;
    }
}
