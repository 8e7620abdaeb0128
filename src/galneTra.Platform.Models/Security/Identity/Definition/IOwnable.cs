/*
 * Gives an identified record a nullable owner key; a null OwnerId leaves the record without an
 * owner.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Definition.Entities;

namespace galneTra.Platform.Models.Security.Identity.Definition;
#pragma warning disable CS0618 // Type or member is obsolete
public interface IOwnable : IHaveId
{
    long? OwnerId { get; set; }
}
#pragma warning disable CS0618 // Type or member is obsolete
