/*
 * Base class for database entities that holds an identity key and audit fields for creation, edit
 * and deletion, with equality, hashing and ordering all keyed on Id. An Id of 0, the default
 * before the database assigns one, matches no other object, so two unsaved entities are equal only
 * when they are the same reference.
 */
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;

using JetBrains.Annotations;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using Swashbuckle.AspNetCore.Annotations;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Models
{
	[DebuggerDisplay("{Id}")]
	[JsonConverter(typeof(Converters.JsonIgnoreConverter))]
	[AuditIgnore]
	[ExcludeFromCodeCoverage]
	public abstract class RootEntity<T> : IRootEntity<T>, IEqualityComparer<T>
		where T : class, IHaveId
	{
		/// <summary>
		/// The database generates the value on insert.
		/// </summary>
		[Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[JsonIgnore, AuditIgnore]
		[Newtonsoft.Json.JsonIgnore]
		public long Id { get; set; }


		[AuditIgnore]
		[SwaggerIgnore]
		[UsedImplicitly]
		public virtual long CreatedBy { get; set; }

		[AuditIgnore]
		[SwaggerIgnore]
		public DateTimeOffset CreatedOn { get; set; }


		[AuditIgnore]
		[SwaggerIgnore]
		public long EditedBy { get; set; }

		/// <summary>
		/// As a concurrency token, EF Core adds the loaded EditedOn to the WHERE clause of updates
		/// and deletes, so a row changed in the meantime raises DbUpdateConcurrencyException.
		/// </summary>
		[AuditIgnore]
		[SwaggerIgnore]
		[ConcurrencyCheck]
		public DateTimeOffset EditedOn { get; set; }


		[AuditIgnore]
		[SwaggerIgnore]
		public long? DeletedBy { get; set; }

		[AuditIgnore]
		[SwaggerIgnore]
		public DateTimeOffset? DeletedOn { get; set; }

		protected bool Equals(RootEntity<T> other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			if (other.Id != default) return Id.Equals(other.Id);
			return false;
		}

		public override int GetHashCode()
		{
			// The hash is keyed on Id alone, matching Equals, whether or not Number or Name is set.
			if (this is IHaveNumber number && number.Number != null)
				return Id.GetHashCode();
			if (this is IHaveName name && name.Name != null)
				return Id.GetHashCode();
			return Id.GetHashCode();
		}
		public override bool Equals(object? obj)
			=> obj is T t && Equals(t);

		/// <summary>
		/// Throws NullReferenceException when other is null.
		/// </summary>
		public virtual int CompareTo(T other) => Id.CompareTo(other.Id);

		public int CompareTo(object? obj)
		{
			// Any argument that is not a T, null included, makes this instance report as less.
			return obj is T t ? CompareTo(t) : -1;
		}

		public virtual bool Equals(T? other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			if (other.Id != default) return Id.Equals(other.Id);
			return false;
		}

		public virtual void Configure(EntityTypeBuilder<T> builder)
		{
		}

		/// <summary>
		/// Unlike most comparers, returns false when both arguments are null.
		/// </summary>
		public virtual bool Equals(T? e, T? y)
		{
			if (e == null) return false;
			if (y == null) return false;
			if (ReferenceEquals(e, y)) return true;
			if (y.Id != default) return e.Id.Equals(y.Id);
			return false;
		}

		public virtual int GetHashCode(T obj)
			=> obj.Id.GetHashCode();

		public ValueTask DisposeAsync()
		{
			// Returns an already completed ValueTask and releases nothing.
			return default;
		}
	}
}
