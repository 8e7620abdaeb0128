/*
 * Closes the generic PersistedObject base over EntityKind, adding no members.
 */
namespace galneTra.Platform.Standard.Models.Entities;

public class DbObject : PersistedObject<EntityKind>;
