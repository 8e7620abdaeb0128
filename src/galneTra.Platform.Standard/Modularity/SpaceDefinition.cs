/*
 * An immutable record of a space's name, description, organization and entity.
 */
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Standard.Modularity;

public record SpaceDefinition(string Name, string Description, long OrganizationId, EntityKind Entity, long? EntityId);
