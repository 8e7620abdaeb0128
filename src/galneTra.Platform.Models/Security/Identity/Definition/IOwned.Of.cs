/*
 * Adds a typed Owner navigation to the nullable OwnerId from IOwned; like its base, it is marked
 * Obsolete.
 */
using galneTra.Platform.Standard.Models.Indentifier;


namespace galneTra.Platform.Models.Security.Identity.Definition;
#pragma warning disable CS0618 // Type or member is obsolete
[System.Obsolete]
public interface IOwned<T> : IOwned
{
    T Owner { get; set; }
}
#pragma warning disable CS0618 // Type or member is obsolete
