/*
 * A persisted object typed by entity kind, declaring no members of its own.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
#nullable enable
namespace galneTra.Platform.Models.Security.Auditing;

public class DbObject : PersistedObject<Shared.EntityKind>
{
}
