/*
 * Carries the optional filters for a search over school records: an entity id for each kind of
 * record, a list of entity kinds, and date and time bounds inherited from SearchFilter. ASP.NET
 * Core binds each id and Entities from the query string under the names given in the FromQuery
 * attributes. The With methods set one id each and return the same instance for chaining.
 * Equality, hashing, printing and copying are written out member by member, so a new filter
 * property has to be added to each of them. The generic subclass adds a LINQ predicate and an
 * ordering step over a given entity type.
 */
using System.Linq.Expressions;
using System.Text;

using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;

using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Models.Shared;

/// <summary>
/// This record is mutable: the With methods change this instance instead of producing a copy the
/// way a with expression would.
/// </summary>
public record QueryFilter : SearchFilter
{
    /// <summary>
    /// Gets the equality contract.
    /// </summary>
    protected override Type EqualityContract => typeof(QueryFilter);

    /// <summary>
    /// Leaves every id, Entities and the inherited date bounds at their defaults.
    /// </summary>
    public QueryFilter() : base() { }

    /// <summary>
    /// A single date sets both StartOn and EndsOn to that value, narrowing the range to one point.
    /// </summary>
    public QueryFilter(DateTimeOffset? date) : base()
    {
        StartOn = date;
        EndsOn = date;
    }

    public QueryFilter(DateTimeOffset? startOn, DateTimeOffset? endsOn) : base()
    {
        StartOn = startOn;
        EndsOn = endsOn;
    }

    /// <summary>
    /// Also sets the time-of-day bounds StartAt and EndsAt, which are non-nullable in this
    /// overload, so its callers always supply both.
    /// </summary>
    public QueryFilter(DateTimeOffset? startOn, DateTimeOffset? endsOn, TimeOnly startAt, TimeOnly endsAt) : base()
    {
        StartOn = startOn;
        EndsOn = endsOn;

        StartAt = startAt;
        EndsAt = endsAt;
    }


    /// <summary>
    /// The Name matches the property name, so the query key is SchoolId; a null id leaves this
    /// filter unset.
    /// </summary>
    [FromQuery(Name = "SchoolId")]
    public Id? SchoolId { get; set; }

    [FromQuery(Name = "BankAccountId")]
    public Id? BankAccountId { get; set; }

    [FromQuery(Name = "CampaignId")]
    public Id? CampaignId { get; set; }

    [FromQuery(Name = "TrackId")]
    public Id? TrackId { get; set; }

    [FromQuery(Name = "GroupId")]
    public Id? GroupId { get; set; }

    [FromQuery(Name = "DisciplineId")]
    public Id? DisciplineId { get; set; }

    [FromQuery(Name = "StaffId")]
    public Id? StaffId { get; set; }

    [FromQuery(Name = "StudentId")]
    public Id? StudentId { get; set; }

    [FromQuery(Name = "InvoiceItemId")]
    public Id? InvoiceItemId { get; set; }

    [FromQuery(Name = "BillingPlanId")]
    public Id? BillingPlanId { get; set; }


    /// <summary>
    /// Stays null until Entities is assigned; the getter hides that by returning an empty array.
    /// </summary>
    private EntityKind[]? _entities;
    [FromQuery(Name = "Entities")]
    public EntityKind[] Entities {
        // Reading never yields null, yet Equals and GetHashCode use the backing field, so a filter
        // that never received Entities and one given an empty array compare as different. Arrays
        // also compare by reference, so two arrays with the same kinds match only when they are
        // the same array.
        get => _entities ?? Array.Empty<EntityKind>();
        set => _entities = value;
    }


    /// <summary>
    /// Limits the output of the school instance
    /// </summary>
    /// <param name="schoolId">The school instance</param>
    /// <returns>The same query filter instance</returns>
    public QueryFilter WithSchool(Id? schoolId)
    {
        // Writes onto this instance and returns it, so calls chain: new
        // QueryFilter().WithSchool(a).WithStudent(b) sets both ids on one object.
        this.SchoolId = schoolId;
        return this;
    }

    /// <summary>
    /// Limits the output to the bank account instance
    /// </summary>
    /// <param name="bankAccountId">The bank account instance</param>
    /// <returns>The same query filter instance</returns>
    public QueryFilter WithBankAccount(Id? bankAccountId)
    {
        this.BankAccountId = bankAccountId;
        return this;
    }

    /// <summary>
    /// Limits the output to the campaign
    /// </summary>
    /// <param name="campaignId">The campaign instance</param>
    /// <returns>The same query filter instance</returns>
    public QueryFilter WithCampaign(Id? campaignId)
    {
        this.CampaignId = campaignId;
        return this;
    }

    /// <summary>
    /// Limits the output to a track instance
    /// </summary>
    /// <param name="trackId">The track Identifier</param>
    /// <returns>The same query ilter instance</returns>
    public QueryFilter WithTrack(Id? trackId)
    {
        this.TrackId = trackId;
        return this;
    }

    /// <summary>
    /// Limits the output to a group instance
    /// </summary>
    /// <param name="groupId">The group Id</param>
    /// <returns>The same query filter instance</returns>
    public QueryFilter WithGroup(Id? groupId)
    {
        this.GroupId = groupId;
        return this;
    }

    /// <summary>
    /// Limits the output to a discipline instance
    /// </summary>
    /// <param name="disciplineId">The discipline Id</param>
    /// <returns>The same query ifler instance</returns>
    public QueryFilter WithDiscipline(Id? disciplineId)
    {
        this.DisciplineId = disciplineId;
        return this;
    }

    /// <summary>
    /// Limits the output to a staff instance
    /// </summary>
    /// <param name="staffId">The staff Id</param>
    /// <returns>The same query Filter instance</returns>
    public QueryFilter WithStaff(Id? staffId)
    {
        this.StaffId = staffId;
        return this;
    }

    /// <summary>
    /// Limits the output to a student instance
    /// </summary>
    /// <param name="studentId">The studnet Id</param>
    /// <returns>The same query filter instance</returns>
    public QueryFilter WithStudent(Id? studentId)
    {
        this.StudentId = studentId;
        return this;
    }

    /// <summary>
    /// Limits the output to an invoice item instance
    /// </summary>
    /// <param name="invoiceItemId">The invoice item id</param>
    /// <returns>The same queiry filter instance</returns>
    public QueryFilter WithInvoiceItem(Id? invoiceItemId)
    {
        this.InvoiceItemId = invoiceItemId;
        return this;
    }

    /// <summary>
    /// Produces "QueryFilter { ... }" with the members written by PrintMembers.
    /// </summary>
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

    protected override bool PrintMembers(StringBuilder builder)
    {
        // The base members come first, and a comma is added only when the base wrote something.
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append("SchoolId = ");
        builder.Append(SchoolId);
        builder.Append(", BankAccountId = ");
        builder.Append(BankAccountId);
        builder.Append(", CampaignId = ");
        builder.Append(CampaignId);
        builder.Append(", TrackId = ");
        builder.Append(TrackId);
        builder.Append(", GroupId = ");
        builder.Append(GroupId);
        builder.Append(", DisciplineId = ");
        builder.Append(DisciplineId);
        builder.Append(", StaffId = ");
        builder.Append(StaffId);
        builder.Append(", StudentId = ");
        builder.Append(StudentId);
        builder.Append(", InvoiceItemId = ");
        builder.Append(InvoiceItemId);
        builder.Append(", BillingPlanId = ");
        builder.Append(BillingPlanId);
        builder.Append(", Entities = ");
        // StringBuilder.Append(object) uses the array's ToString, which gives its type name, not
        // the kinds it holds.
        builder.Append(Entities);

        return true;
    }

    public override int GetHashCode()
    {
        var code = base.GetHashCode();
        // Each field folds into the running code by multiplying by the same constant and adding
        // its own hash, so a change to any one id changes the result. Entities contributes through
        // its backing field, null included.
        code = code * -1521134295 + EqualityComparer<EntityKind[]?>.Default.GetHashCode(this._entities);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.SchoolId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.BankAccountId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.CampaignId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.TrackId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.GroupId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.DisciplineId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.StaffId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.StudentId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.InvoiceItemId);
        code = code * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(this.BillingPlanId);
        return code;
    }

    public virtual bool Equals(QueryFilter? other)
    {
        // The reference check returns early for the same object. Otherwise base equality must
        // hold, and every id and the Entities array must match.
        return (ReferenceEquals(this, other) || (base.Equals(other)
                && EqualityComparer<EntityKind[]?>.Default.Equals(this._entities, other._entities)
                && EqualityComparer<Id?>.Default.Equals(this.SchoolId, other.SchoolId)
                && EqualityComparer<Id?>.Default.Equals(this.BankAccountId, other.BankAccountId)
                && EqualityComparer<Id?>.Default.Equals(this.CampaignId, other.CampaignId)
                && EqualityComparer<Id?>.Default.Equals(this.TrackId, other.TrackId)
                && EqualityComparer<Id?>.Default.Equals(this.GroupId, other.GroupId)
                && EqualityComparer<Id?>.Default.Equals(this.DisciplineId, other.DisciplineId)
                && EqualityComparer<Id?>.Default.Equals(this.StaffId, other.StaffId)
                && EqualityComparer<Id?>.Default.Equals(this.StudentId, other.StudentId)
                && EqualityComparer<Id?>.Default.Equals(this.InvoiceItemId, other.InvoiceItemId)
                && EqualityComparer<Id?>.Default.Equals(this.BillingPlanId, other.BillingPlanId)));
    }

    protected QueryFilter(QueryFilter original) : base(original)
    {
        // Copies the array reference, so the copy and the original share one Entities array, and
        // changing an element in one shows in the other.
        _entities = original._entities;

        SchoolId = original.SchoolId;
        BankAccountId = original.BankAccountId;
        CampaignId = original.CampaignId;
        TrackId = original.TrackId;
        GroupId = original.GroupId;
        DisciplineId = original.DisciplineId;
        StaffId = original.StaffId;
        StudentId = original.StudentId;
        InvoiceItemId = original.InvoiceItemId;
        BillingPlanId = original.BillingPlanId;
    }
}

/// <typeparam name="T">The type to be query filtered.</typeparam>
public record QueryFilter<T> : QueryFilter
{
    /// <summary>
    /// Gets the equality contract.
    /// </summary>
    protected override Type EqualityContract => typeof(QueryFilter<T>);

    /// <summary>
    /// Stored as an expression tree rather than a compiled delegate, so it can be passed to
    /// IQueryable.Where and translated by a LINQ provider.
    /// </summary>
    public Expression<Func<T, bool>>? FilterExpression { get; set; }

    /// <summary>
    /// A delegate applied to the whole query, which lets callers chain OrderBy and ThenBy; unlike
    /// FilterExpression, it runs as code rather than being inspected.
    /// </summary>
    public Func<IQueryable<T>, IQueryable<T>>? OrderExpression { get; set; }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Writes "QueryFilter" rather than the generic type name, so printed filters of any T
        // differ only in the two expression members.
        stringBuilder.Append("QueryFilter");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append("FilterExpression = ");
        // Appends the expression's ToString text and, for the ordering delegate, its type name.
        builder.Append(FilterExpression);
        builder.Append(", OrderExpression = ");
        builder.Append(OrderExpression);

        return true;
    }

    public override int GetHashCode()
    {
        var code = base.GetHashCode();
        // Expression trees hash and compare by reference, so two identical lambdas built
        // separately make the filters hash and compare as different.
        code = code * -1521134295 + EqualityComparer<Expression<Func<T, bool>>?>.Default.GetHashCode(this.FilterExpression);
        code = code * -1521134295 + EqualityComparer<Func<IQueryable<T>, IQueryable<T>>?>.Default.GetHashCode(this.OrderExpression);
        return code;
    }

    public virtual bool Equals(QueryFilter<T>? other)
    {
        return (ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<Expression<Func<T, bool>>?>.Default.Equals(this.FilterExpression, other.FilterExpression) && EqualityComparer<Func<IQueryable<T>, IQueryable<T>>?>.Default.Equals(this.OrderExpression, other.OrderExpression)));
    }

    /// <summary>
    /// Copies both references, so the copy shares the same expression and delegate objects as the
    /// original.
    /// </summary>
    protected QueryFilter(QueryFilter<T> original) : base(original)
    {
        FilterExpression = original.FilterExpression;
        OrderExpression = original.OrderExpression;
    }

    /// <summary>
    /// Leaves both FilterExpression and OrderExpression null.
    /// </summary>
    public QueryFilter() : base() { }
}
