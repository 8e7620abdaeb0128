using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Constructs.Ref;
using galneTra.Platform.Standard.Models.Definition.Security;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Models.Entities;

/// <summary>
/// IRootEntity is an entity that has an identifier and audit fields.
/// </summary>
[AuditIgnore,TypeRegistry( nameof( Entities ) )]
public interface IRootEntity : IHaveId
{
    /// <summary>
    /// The audit fields are marked AuditIgnore. All of them except CreatedOn are also kept out of
    /// JSON.
    /// </summary>
    [JsonIgnore, AuditIgnore] public long CreatedBy { get; set; }
    [AuditIgnore] public DateTimeOffset CreatedOn { get; set; }
    [JsonIgnore, AuditIgnore] public long EditedBy { get; set; }
    [JsonIgnore, AuditIgnore] public long? DeletedBy { get; set; }

    /// <summary>
    /// EditedOn is a concurrency token, so EF Core fails an update when the stored value changed
    /// after loading.
    /// </summary>
    [ConcurrencyCheck, JsonIgnore, AuditIgnore]
    public DateTimeOffset EditedOn { get; set; }

    [JsonIgnore, AuditIgnore] public DateTimeOffset? DeletedOn { get; set; }
}

/// <summary>
/// An entity that configures its own table (Configure, applied to every entity by DbOpsService.ApplyConfigurations).
/// </summary>
public interface IRootEntity<T> : IRootEntity, IEntityTypeConfiguration<T>, IComparable<T>, IComparable, IEquatable<T> where T : class
{
}
