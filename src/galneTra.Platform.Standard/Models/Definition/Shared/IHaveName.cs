using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that has a name.
/// </summary>
public interface IHaveName
{
    /// <summary>
    /// Represents an entity name
    /// </summary>
    [Required( ErrorMessage = "The_field_is_required" )]
    string Name { get; }
}
