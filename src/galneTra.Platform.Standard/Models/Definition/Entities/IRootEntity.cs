/*
 * Base contract for stored entities: a long key plus who created, edited, deleted and approved the
 * record, and when.
 */
using galneTra.Platform.Standard.Models.Definition.Security;

using System;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Models.Definition.Entities
{
    [AuditIgnore]
    public interface IRootEntity
        : IHaveId
    {
        /// <summary>
        /// JsonIgnore keeps these fields out of System.Text.Json output; of the tracking fields,
        /// only CreatedOn is serialized.
        /// </summary>
        [JsonIgnore]
        [AuditIgnore]
        long CreatedBy { get; set; }

        [AuditIgnore]
        DateTimeOffset CreatedOn { get; set; }

        [JsonIgnore]
        [AuditIgnore]
        long EditedBy { get; set; }

        [JsonIgnore]
        [AuditIgnore]
        long? DeletedBy { get; set; }

        /// <summary>
        /// As a concurrency token, EditedOn joins the WHERE clause of EF Core updates and deletes,
        /// so saving over a row whose value has changed fails.
        /// </summary>
        [ConcurrencyCheck]
        [JsonIgnore]
        [AuditIgnore]
        DateTimeOffset EditedOn { get; set; }

        [JsonIgnore]
        [AuditIgnore]
        DateTimeOffset? DeletedOn { get; set; }

        [JsonIgnore]
        [AuditIgnore]
        long? ApprovedBy { get; set; }

        [JsonIgnore]
        [AuditIgnore]
        DateTimeOffset? ApprovedOn { get; set; }
    }
}
