using System.Text;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.Standard.Models;

using M = Microsoft.AspNetCore.Mvc.FromQueryAttribute;

/// <summary>
/// Represents a filter used to query data within a specified date range.
/// </summary>
/// <remarks>The <see cref="SearchFilter"/> type is designed to filter data based on a time interval, allowing
/// for flexible querying of data entries. It includes properties for specifying the time interval, the number of
/// intervals, and an optional explicit count of data entries to return.
/// <para>
/// This filter also inherits the paging and sorting capabilities from the base class.</para>
/// Use this class to specify how data should be grouped and queried based on time intervals, ensuring efficient and
/// accurate data retrieval.</remarks>
public record SearchFilter : PagingFilter,
    IHaveId<Id?>, IDateRange, IDateRange<DateTimeOffset?>, ITimeRange<TimeOnly?>
{
    /// <summary>
    /// Caps the default date window at 10 years, taken as 365 * 10 = 3650 days with leap days
    /// ignored.
    /// </summary>
    private const int _maxYearsForDateRange = 10;

    /// <summary>
    /// Records compare EqualityContract in Equals, so a SearchFilter never equals a PagingFilter
    /// holding the same values.
    /// </summary>
    protected override Type EqualityContract => typeof(SearchFilter);
    
    /// <summary>
    /// Gets or sets the time interval for grouping data entries.
    /// </summary>
    /// <remarks>The <see cref="Freq"/> property defines the time interval used to group data entries, such as
    /// daily, weekly, monthly, or yearly intervals. This is particularly useful in scenarios like data analysis or
    /// reporting, where aggregating data at different time scales is required.  For example, setting <see cref="Freq"/>
    /// to <see cref="TimeInterval.Weekly"/> allows for aggregating data by weeks.</remarks>
    [M(Name = "freq")]
    public new TimeInterval? Freq
    {
        get => Get(nameof(Freq)) as TimeInterval?;
        set => Set(value, nameof(Freq));
    }

    /// <summary>
    /// Gets or sets the interval used for grouping data entries.
    /// </summary>
    [M(Name = "interval")]
    public new int? Interval
    {
        get => Get(nameof(Interval)) as int?;
        set => Set(value, nameof(Interval));
    }

    /// <summary>
    /// Gets or sets the number of intervals for grouping data entries.
    /// </summary>
    [M(Name = "count")]
    public new int? Count
    {
        get => Get(nameof(Count)) as int?;
        set => Set(value, nameof(Count));
    }

    /// <summary>
    /// Gets or sets the collection of entity identifiers to filter by.
    /// </summary>
    [M(Name = "ids")]
    public new Id[] Ids
    {
        get => Get(nameof(Ids)) as Id[] ?? [];
        set => Set(value, nameof(Ids));
    }

    /// <summary>
    /// Gets or sets the starting date for the report.
    /// </summary>
    /// <remarks>This property specifies the beginning of the time range for the report, inclusive.
    /// Ensure the value is set to a valid <see cref="DateTimeOffset"/>. The value includes the time zone offset, which
    /// is the difference, in hours and minutes, between this Date's clock time and Coordinated Universal Time (UTC).</remarks>
    [M(Name = "start_on")]
    public new DateTimeOffset? StartOn
    {
        get => Get(nameof(StartOn)) as DateTimeOffset?;
        set
        {
            // A year of 1 is treated as unset. This covers both default(DateTimeOffset) and
            // DateTimeOffset.MinValue, and the key is removed so the getter returns null.
            if (value is null || value.Value.Year == 1)
            {
                Remove(nameof(StartOn));
                return;
            }

            Set(value, nameof(StartOn));
        }
    }

    /// <summary>
    /// Gets or sets the end date for the time range filter.
    /// </summary>
    /// <remarks>This property specifies the upper bound of the time range, inclusive, for filtering
    /// intervals. Ensure the value is set to a valid date that aligns with the chosen time interval grouping. The value includes the time zone offset, which
    /// is the difference, in hours and minutes, between this Date's clock time and Coordinated Universal Time (UTC).</remarks>
    [M(Name = "ends_on")]
    public new DateTimeOffset? EndsOn
    {
        get => Get(nameof(EndsOn)) as DateTimeOffset?;
        set
        {
            if (value is null || value.Value.Year == 1)
            {
                Remove(nameof(EndsOn));
                return;
            }

            // The stored end is the result of EndOfDay, not the raw value, so reading EndsOn back
            // can differ from what was assigned.
            Set(value.EndOfDay(), nameof(EndsOn));
        }
    }

    /// <summary>
    /// Gets or sets the unique identifier associated with this context or operation.
    /// </summary>
    [M(Name = "id")]
    public new Id? Id
    {
        // Reads through the typed Get<Id?>, unlike most properties here, which cast the untyped
        // Get with "as".
        get => Get<Id?>(nameof(Id));
        set => Set(value, nameof(Id));
    }

    /// <summary>
    /// Gets or sets the time of the day to start searching from.
    /// </summary>
    [M(Name = "start_at")]
    public new TimeOnly? StartAt
    {
        get => Get(nameof(StartAt)) as TimeOnly?;
        set => Set(value, nameof(StartAt));
    }
    
    /// <summary>
    /// Gets or sets the time of the day to end the search at.
    /// </summary>
    [M(Name = "ends_at")]
    public new TimeOnly? EndsAt
    {
        get => Get(nameof(EndsAt)) as TimeOnly?;
        set => Set(value, nameof(EndsAt));
    }

    /// <summary>
    /// Gets or sets the account identifier.
    /// </summary>
    [FromQueryCase("AccountId")]
    public Id? AccountId
    {
        get => Get(nameof(AccountId)) as Id?;
        set => Set(value, nameof(AccountId));
    }

    /// <summary>
    /// Gets or sets the Chat identifier.
    /// </summary>
    [FromQueryCase("ChatId")]
    public Id? ChatId
    {
        get => Get(nameof(ChatId)) as Id?;
        set => Set(value, nameof(ChatId));
    }

    /// <summary>
    /// Gets or sets the list of identifiers representing the entities that created records in the system.
    /// </summary>
    [FromQueryCase(nameof(CreatedBy))]
    public Id[] CreatedBy
    {
        get => Get(nameof(CreatedBy)) as Id[] ?? [];
        set => Set(value, nameof(CreatedBy));
    }

    /// <summary>
    /// Gets or sets the list of identifiers for entities who approved the operation.
    /// </summary>
    [FromQueryCase(nameof(ApprovedBy))]
    public Id[] ApprovedBy
    {
        get => Get(nameof(ApprovedBy)) as Id[] ?? [];
        set => Set(value, nameof(ApprovedBy));
    }

    /// <summary>
    /// Gets or sets the list of approval status values associated with the current context.
    /// </summary>
    [FromQueryCase(nameof(Approvals))]
    public ApprovalStatus[] Approvals
    {
        get => Get(nameof(Approvals)) as ApprovalStatus[] ?? [];
        set => Set(value, nameof(Approvals));
    }

    /// <summary>
    /// Gets or sets the list of genders for filtering purposes.
    /// </summary>
    /// <remarks>Use this property to specify the genders that should be included in the operation. If no
    /// genders are specified, the default behavior is to exclude or include all genders, depending on the context of
    /// the operation.</remarks>
    [FromQueryCase(nameof(Genders))]
    public Gender[] Genders
    {
        get => Get(nameof(Genders)) as Gender[] ?? [];
        set => Set(value, nameof(Genders));
    }

    /// <summary>
    /// Gets or sets the unique identifier of the entity, or <see langword="null"/> if the identifier is not set.
    /// </summary>
    [FromQueryCase(nameof(EntityId))]
    public Id? EntityId
    {
        get => Get<Id?>(nameof(EntityId));
        set => Set(value, nameof(EntityId));
    }
    
    /// <summary>
    /// Gets or sets the name of the entity.
    /// </summary>
    [FromQueryCase(nameof(Entity))]
    public string? Entity
    {
        get => Get<string?>(nameof(Entity));
        set => Set(value, nameof(Entity));
    }

    /// <summary>
    /// Gets or sets the action to be performed on a system entity e.g. insert, update or delete.
    /// </summary>
    [FromQueryCase(nameof(Action))]
    public EntityAction? Action
    {
        get => Get<EntityAction?>(nameof(Action));
        set => Set(value, nameof(Action));
    }

    [FromQueryCase(nameof(TeamId))]
    public Id? TeamId
    {
        get => Get(nameof(TeamId)) as Id?;
        set => Set(value, nameof(TeamId));
    }

    [FromQueryCase(nameof(MembershipId))]
    public Id? MembershipId
    {
        get => Get(nameof(MembershipId)) as Id?;
        set => Set(value, nameof(MembershipId));
    }

    /// <summary>
    /// Gets or sets the unique identifier for the zone.
    /// </summary>
    [FromQueryCase(nameof(ZoneId))]
    public Id? ZoneId
    {
        get => Get(nameof(ZoneId)) as Id?;
        set => Set(value, nameof(ZoneId));
    }
    
    /// <summary>
    /// Gets or sets the unique identifier for the program.
    /// </summary>
    [FromQueryCase(nameof(ProgramId))]
    public Id? ProgramId
    {
        get => Get(nameof(ProgramId)) as Id?;
        set => Set(value, nameof(ProgramId));
    }

    /// <summary>
    /// Gets or sets the unique identifier for the staff.
    /// </summary>
    [FromQueryCase(nameof(StaffId))]
    public Id? StaffId
    {
        get => Get(nameof(StaffId)) as Id?;
        set => Set(value, nameof(StaffId));
    }

    /// <summary>
    /// Gets or sets the unique identifier for the folder.
    /// </summary>
    [FromQueryCase(nameof(FolderId))]
    public Id? FolderId
    {
        get => Get(nameof(FolderId)) as Id?;
        set => Set(value, nameof(FolderId));
    }

    /// <summary>
    /// Gets or sets the collection of entity names to filter by.
    /// </summary>
    [FromQueryCase("Entities")]
    public new string[] Entities
    {
        get => Get(nameof(Entities)) as string[] ?? [];
        set => Set(value, nameof(Entities));
    }
    
    /// <summary>
    /// Gets or sets the collection of zones.
    /// </summary>
    [FromQueryCase(nameof(Zones))]
    public Id[] Zones
    {
        get => Get(nameof(Zones)) as Id[] ?? [];
        set => Set(value, nameof(Zones));
    }
    
    /// <summary>
    /// Leaves every key unset, so the dates read as null until Normalize or NormalizeDate fills
    /// them.
    /// </summary>
    public SearchFilter()
    {
        
    }

    public SearchFilter(PagingFilter filter)
    {
        // Copies the state of the given filter into this instance instead of starting empty.
        Copy(filter);
    }

    public SearchFilter(DateTimeOffset? date)
    {
        // Covers a single calendar day. Both bounds also pass through the StartOn and EndsOn
        // setters, so a null or year-1 date leaves them unset.
        StartOn = date.StartOfDay();
        EndsOn = date.EndOfDay();
    }
    
    public SearchFilter(DateTimeOffset? startOn, DateTimeOffset? endsOn)
    {
        // Both values go through the setters, so EndsOn is stored as EndOfDay of the given value,
        // and null or year-1 values are dropped.
        StartOn = startOn;
        EndsOn = endsOn;
    }
    
    public SearchFilter(DateTimeOffset? startOn, DateTimeOffset? endsOn, TimeOnly? startAt, TimeOnly? endsAt)
    {
        StartOn = startOn;
        EndsOn = endsOn;
        StartAt = startAt;
        EndsAt = endsAt;
    }
    
    protected SearchFilter(SearchFilter original) : base(original)
    {
    }

    /// <summary>
    /// Builds the typed filter from this instance's state through the
    /// SearchFilter&lt;T&gt;(SearchFilter) constructor.
    /// </summary>
    public SearchFilter<T> Of<T>() => new(this);

    /// <summary>
    /// Paging normalization only lowercases and trims Search. NormalizeDate does the same again, so
    /// disabling paging normalization does not leave Search untouched when dates are normalized.
    /// </summary>
    public void Normalize(
        bool normalizePaging = true, 
        bool normalizeDates = true,
        bool allowNullDates = false,
        TimeSpan maxTimeSpan = default)
    {
        if (normalizePaging)
            base.Normalize();

        if (normalizeDates)
            NormalizeDate(allowNullDates, maxTimeSpan);
    }

    public void NormalizeDate(
        bool allowNullDates = false,
        TimeSpan maxTimeSpan = default)
    {
        // ToLower uses the current culture, so identical input can lower differently under
        // different cultures.
        Search = Search?.ToLower().Trim();

        var date = DateTimeOffset.UtcNow;
        // Zero means no limit was supplied, so the 3650-day default applies.
        if (maxTimeSpan == default)
            maxTimeSpan = TimeSpan.FromDays(365 * _maxYearsForDateRange);
        
        var lowerBoundDate = date.Add(-maxTimeSpan);
        var upperBoundDate = date.Add(maxTimeSpan);
        
        if (StartOn == DateTimeOffset.MinValue)
            StartOn = allowNullDates ? null : lowerBoundDate;
        
        if (EndsOn == DateTimeOffset.MinValue)
            EndsOn = allowNullDates ? null : upperBoundDate;
        
        // When null dates are not allowed, a missing bound is filled with now ± maxTimeSpan. With
        // the defaults and no dates this gives now - 3650d to now + 3650d, a 7300-day gap. The
        // clamp below then pulls EndsOn back to StartOn + 3650d, which is now.
        if (!allowNullDates)
        {
            StartOn ??= date.Add(-maxTimeSpan);
            EndsOn ??= date.Add(maxTimeSpan);
        }

        if (StartOn is not null && EndsOn is not null)
        {
            // When both bounds fall on the same date, the end is set to the end of that day.
            if (StartOn.Value.Date == EndsOn.Value.Date)
                EndsOn = EndsOn.EndOfDay();
            
            // The swap runs through the setters, so the former StartOn is stored via EndOfDay when
            // it becomes the end, and the new start is the start of the former end's day.
            if (EndsOn < StartOn)
                (EndsOn, StartOn) = (StartOn, EndsOn.StartOfDay());

            // After the swap the difference is never negative. A range wider than maxTimeSpan
            // keeps its start and has its end moved to start + maxTimeSpan.
            if (Math.Abs((EndsOn - StartOn)?.TotalSeconds ?? TimeSpan.Zero.TotalSeconds) >
                maxTimeSpan.TotalSeconds)
                EndsOn = StartOn.Value.Add(maxTimeSpan);
        }
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("SearchFilter");
        builder.Append(" { ");
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');

        return builder.ToString();
    }

    /// <summary>
    /// Appends this type's members after the base members and returns true, so ToString adds the
    /// trailing space. Array members are passed to Append(object), which prints the array's type
    /// name rather than its elements.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append("Freq = ");
        builder.Append(Freq.ToString());
        builder.Append(", Interval = ");
        builder.Append(Interval.ToString());
        builder.Append(", Count = ");
        builder.Append(Count.ToString());
        builder.Append(", Ids = ");
        builder.Append(Ids);
        builder.Append(", StartOn = ");
        builder.Append(StartOn.ToString());
        builder.Append(", EndsOn = ");
        builder.Append(EndsOn.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", StartAt = ");
        builder.Append(StartAt.ToString());
        builder.Append(", EndsAt = ");
        builder.Append(EndsAt.ToString());
        builder.Append(", AccountId = ");
        builder.Append(AccountId.ToString());
        builder.Append(", ChatId = ");
        builder.Append(ChatId.ToString());
        builder.Append(", CreatedBy = ");
        builder.Append(CreatedBy);
        builder.Append(", ApprovedBy = ");
        builder.Append(ApprovedBy);
        builder.Append(", Approvals = ");
        builder.Append(Approvals);
        builder.Append(", Genders = ");
        builder.Append(Genders);
        builder.Append(", EntityId = ");
        builder.Append(EntityId.ToString());
        builder.Append(", Entity = ");
        builder.Append(Entity);
        builder.Append(", Action = ");
        builder.Append(Action.ToString());
        builder.Append(", TeamId = ");
        builder.Append(TeamId.ToString());
        builder.Append(", MembershipId = ");
        builder.Append(MembershipId.ToString());
        builder.Append(", ZoneId = ");
        builder.Append(ZoneId.ToString());
        builder.Append(", ProgramId = ");
        builder.Append(ProgramId.ToString());
        builder.Append(", StaffId = ");
        builder.Append(StaffId.ToString());
        builder.Append(", FolderId = ");
        builder.Append(FolderId.ToString());
        builder.Append(", Entities = ");
        builder.Append(Entities);
        builder.Append(", Zones = ");
        builder.Append(Zones);
        return true;
    }

    /// <summary>
    /// Hashing and equality add nothing beyond the base record, so any difference between two
    /// filters must be detected at the base level.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public virtual bool Equals(SearchFilter? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }
}
