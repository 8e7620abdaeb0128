/*
 * Identifies one entity record by its kind and numeric id.
 */
using galneTra.Platform.Standard.Models.Security;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Models.Entities;


public record EntityTarget(EntityKind Kind, long Id);
