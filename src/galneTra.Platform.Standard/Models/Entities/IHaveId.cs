using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Standard.Models.Entities;

/// <summary>
/// Represents an entity with auto increment identity.
/// </summary>
public interface IHaveId
{
    /// <summary>
    /// The database assigns Id on insert, so a new entity's Id has no stored meaning until it is
    /// saved.
    /// </summary>
    [Key]
    [DatabaseGenerated( DatabaseGeneratedOption.Identity )]
    long Id { get; set; }
}

/// <summary>
/// Represents an entity with an identifier.
/// </summary>
/// <typeparam name="TId"></typeparam>
public interface IHaveId<TId>
{
    /// <summary>
    /// TId is nullable, so an entity can carry no id at all.
    /// </summary>
    TId? Id { get; set; }
}
