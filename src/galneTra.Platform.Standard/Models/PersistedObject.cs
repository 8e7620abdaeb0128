/*
 * Defines a named, orderable object with a value, an initial value, an array flag, and assembly
 * and type names, and an Id left out of System.Text.Json output. The generic subclass adds a
 * referenced entity of type TEntity.
 */
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.Standard.Models
{
	public abstract class PersistedObject : Entities.IHaveId, ITypeDefinition, Definition.Shared.IListingOrder, Definition.Shared.IHaveName
	{
		public bool IsArray { get; set; }
		public string? Initial { get; set; }
		public string? Value { get; set; }
		[JsonIgnore]
		public long Id { get; set; }
		public string? Name { get; set; }

		public int? ListingOrder { get; set; }
		public string? AssemblyName { get; set; }

		public string? TypeName { get; set; }
	}

	public abstract class PersistedObject<TEntity> : PersistedObject
	{
		public TEntity? ReferencedEntity { get; set; }
	}
}
