/*
 * Declares a nullable owner key. The type is marked Obsolete, and IOwnable carries the same
 * property.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.Models.Security.Identity.Definition;
#pragma warning disable CS0618 // Type or member is obsolete
[System.Obsolete]
public interface IOwned
{
    long? OwnerId { get; set; }
}
#pragma warning disable CS0618 // Type or member is obsolete
