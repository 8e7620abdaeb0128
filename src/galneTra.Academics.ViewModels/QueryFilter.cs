/*
 * Holds query parameters (school, account book, campaign, group, student, invoice and other ids,
 * plus a file format) on top of the search filter, each read and written by name through the
 * inherited Get and Set rather than through fields of this record. The With and With* methods
 * change this instance and return it, so calls chain and every holder of the reference sees the
 * change. Of<T> builds a QueryFilter<T> from these values that can also carry a predicate and an
 * ordering. Constructors start from a prior search or paging filter, a single date, or a date
 * range with optional times of day.
 */
using System.Linq.Expressions;
using System.Text;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using static galneTra.Platform.Standard.Models.Entities.EntityKind;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Dates;
#pragma warning disable CS1591

namespace galneTra.Academics.ViewModels;

public record QueryFilter : SearchFilter
{
    [FromQueryCase(nameof(SchoolId))]
    public Id? SchoolId
    {
        // The as cast yields null both when nothing is stored under the name and when the stored
        // value is not an Id.
        get => Get(nameof(SchoolId)) as Id?;
        set => Set(value, nameof(SchoolId));
    }

    [FromQueryCase(nameof(AccountBookId))]
    public Id? AccountBookId
    {
        get => Get(nameof(AccountBookId)) as Id?;
        set => Set(value, nameof(AccountBookId));
    }

    [FromQueryCase(nameof(CampaignId))]
    public Id? CampaignId
    {
        get => Get(nameof(CampaignId)) as Id?;
        set => Set(value, nameof(CampaignId));
    }
    [FromQueryCase(nameof(TrackId))]
    public Id? TrackId
    {
        get => Get(nameof(TrackId)) as Id?;
        set => Set(value, nameof(TrackId));
    }

    [FromQueryCase(nameof(GroupId))]
    public Id? GroupId
    {
        get => Get(nameof(GroupId)) as Id?;
        set => Set(value, nameof(GroupId));
    }
    [FromQueryCase(nameof(EnrollmentId))]
    public Id? EnrollmentId
    {
        get => Get(nameof(EnrollmentId)) as Id?;
        set => Set(value, nameof(EnrollmentId));
    }
    [FromQueryCase(nameof(DisciplineId))]
    public Id? DisciplineId
    {
        get => Get(nameof(DisciplineId)) as Id?;
        set => Set(value, nameof(DisciplineId));
    }
    [FromQueryCase(nameof(ScheduleId))]
    public Id? ScheduleId
    {
        // Uses the generic Get overload instead of an as cast, so how a missing or mismatched
        // value is handled is decided by that overload.
        get => Get<Id?>(nameof(ScheduleId));
        set => Set(value, nameof(ScheduleId));
    }
    [FromQueryCase(nameof(StudentId))]
    public Id? StudentId
    {
        get => Get(nameof(StudentId)) as Id?;
        set => Set(value, nameof(StudentId));
    }
    [FromQueryCase(nameof(InvoiceId))]
    public Id? InvoiceId
    {
        get => Get<Id?>(nameof(InvoiceId));
        set => Set(value, nameof(InvoiceId));
    }
    [FromQueryCase(nameof(PaymentId))]
    public Id? PaymentId
    {
        get => Get<Id?>(nameof(PaymentId));
        set => Set(value, nameof(PaymentId));
    }

    [FromQueryCase(nameof(GroupPaymentPlanId))]
    public Id? GroupPaymentPlanId
    {
        get => Get(nameof(GroupPaymentPlanId)) as Id?;
        set => Set(value, nameof(GroupPaymentPlanId));
    }

    [FromQueryCase(nameof(RoomId))]
    public Id? RoomId
    {
        get => Get(nameof(RoomId)) as Id?;
        set => Set(value, nameof(RoomId));
    }

    [FromQueryCase(nameof(Format))]
    public FileFormat? Format
    {
        get => Get<FileFormat?>(nameof(Format));
        set => Set(value, nameof(Format));
    }

    /// <summary>
    /// The argument is this QueryFilter, so the QueryFilter constructor of QueryFilter&lt;T&gt; is
    /// picked and a new object is returned.
    /// </summary>
    public QueryFilter<T> Of<T>() => new QueryFilter<T>(this);

    /// <summary>
    /// Overwrites all four values, nulls included, so passing null for schoolId clears a school set
    /// earlier.
    /// </summary>
    public QueryFilter With(Id? schoolId, Id? entityId, EntityKind entity, EntityAction action)
    {
        SchoolId = schoolId;
        EntityId = entityId;
        Entity = entity;
        Action = action;

        return this;
    }

    /// <summary>
    /// Sets the entity and its kind, leaving the action as it is.
    /// </summary>
    public QueryFilter With(Id? entityId, EntityKind entity)
    {
        EntityId = entityId;
        Entity = entity;

        return this;
    }

    /// <summary>
    /// Unlike the two-argument overload this one also replaces Action, and unlike the four-argument
    /// one it keeps SchoolId.
    /// </summary>
    public QueryFilter With(Id? entityId, EntityKind entity, EntityAction action)
    {
        EntityId = entityId;
        Entity = entity;
        Action = action;

        return this;
    }

    public QueryFilter WithSchool(Id? schoolId)
    {
        SchoolId = schoolId;

        return this;
    }

    /// <summary>
    /// StaffId is inherited rather than declared here; the same instance comes back for chaining.
    /// </summary>
    public QueryFilter WithStaff(Id? staffId)
    {
        StaffId = staffId;

        return this;
    }

    public QueryFilter WithStudent(Id? studentId)
    {
        StudentId = studentId;

        return this;
    }

    public QueryFilter WithAccountBook(Id? accountBookId)
    {
        AccountBookId = accountBookId;

        return this;
    }

    /// <summary>
    /// Pulls the other filter's values in through the inherited Copy and returns this instance, not
    /// a new one.
    /// </summary>
    public QueryFilter With(QueryFilter queryFilter)
    {
        Copy(queryFilter);

        return this;
    }

    public QueryFilter() { }

    /// <summary>
    /// Copies instead of chaining to a base constructor, so values arrive through Copy after the
    /// base is built.
    /// </summary>
    public QueryFilter(SearchFilter searchFilter) { Copy(searchFilter); }

    public QueryFilter(PagingFilter pagingFilter) { Copy(pagingFilter); }

    /// <summary>
    /// One date bounds both ends: date d gives StartOn = d and EndsOn = d, and null sets both to
    /// null.
    /// </summary>
    public QueryFilter(DateTimeOffset? date) // on date
    {
        StartOn = date;
        EndsOn = date;
    }

    public QueryFilter(DateTimeOffset? startOn, DateTimeOffset? endsOn)
    {
        StartOn = startOn;
        EndsOn = endsOn;
    }

    /// <summary>
    /// Dates and times of day are kept apart, so days d1 to d2 with 09:00 to 12:00 sets four
    /// separate values.
    /// </summary>
    public QueryFilter(DateTimeOffset? startOn, DateTimeOffset? endsOn, TimeOnly startAt, TimeOnly endsAt)
    {
        StartOn = startOn;
        EndsOn = endsOn;
        StartAt = startAt;
        EndsAt = endsAt;
    }

  public override string ToString()
  {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append("QueryFilter");
      stringBuilder.Append(" { ");
      if (PrintMembers(stringBuilder))
      {
          stringBuilder.Append(' ');
      }

      stringBuilder.Append('}');
      return stringBuilder.ToString();
  }

  /// <summary>
  /// StringBuilder appends nothing for a null value, so an unset id prints as "SchoolId = ," with
  /// an empty slot.
  /// </summary>
  protected override bool PrintMembers(StringBuilder builder)
  {
      if (base.PrintMembers(builder))
      {
          builder.Append(", ");
      }

      builder.Append("SchoolId = ");
      builder.Append(SchoolId);
      builder.Append(", AccountBookId = ");
      builder.Append(AccountBookId);
      builder.Append(", CampaignId = ");
      builder.Append(CampaignId);
      builder.Append(", TrackId = ");
      builder.Append(TrackId);
      builder.Append(", GroupId = ");
      builder.Append(GroupId);
      builder.Append(", EnrollmentId = ");
      builder.Append(EnrollmentId);
      builder.Append(", DisciplineId = ");
      builder.Append(DisciplineId);
      builder.Append(", ScheduleId = ");
      builder.Append(ScheduleId);
      builder.Append(", StudentId = ");
      builder.Append(StudentId);
      builder.Append(", InvoiceId = ");
      builder.Append(InvoiceId);
      builder.Append(", PaymentId = ");
      builder.Append(PaymentId);
      builder.Append(", GroupPaymentPlanId = ");
      builder.Append(GroupPaymentPlanId);
      builder.Append(", RoomId = ");
      builder.Append(RoomId);
      builder.Append(", Format = ");
      builder.Append(Format);
      return true;
  }

  /// <summary>
  /// Adds nothing of its own: the properties above keep their values in the base store, not in
  /// fields of this record.
  /// </summary>
  public override int GetHashCode()
  {
      return base.GetHashCode();
  }

  /// <summary>
  /// Compares only through SearchFilter, so whether two filters with different ids are equal
  /// depends on that base comparison covering the stored values.
  /// </summary>
  public virtual bool Equals(QueryFilter? other)
  {
      return (object)this == other || base.Equals((SearchFilter?)other);
  }

  /// <summary>
  /// No fields are declared here, so the base copy is all a with-copy needs.
  /// </summary>
  protected QueryFilter(QueryFilter original)
      : base(original)
  {
  }
}
