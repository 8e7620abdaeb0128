using System.Linq.Expressions;
using Newtonsoft.Json;

namespace galneTra.Platform.Standard.Models;

/// <summary>
/// Represents a filter for paginated queries, including filtering and sorting logic.
/// </summary>
/// <typeparam name="T">The type of entity to filter and paginate.</typeparam>
public record PagingFilter<T> : PagingFilter, IQueryFilter<T>
{
    /// <summary>
    /// Gets or sets an expression that defines the filtering logic to be applied when querying data.
    /// </summary>
    /// <remarks>
    /// This property is intended for use in data-access methods where a dynamic filter is required.
    /// The <see cref="Expression{Func{T, Boolean}}"/> passed here can be translated by frameworks like Entity Framework
    /// into database queries.
    /// </remarks>
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonIgnore]
    public Expression<Func<T, bool>>? FilterBy { get; set; }

    /// <summary>
    /// Gets or sets a function to apply ordering to an <see cref="IQueryable{T}"/> collection.
    /// </summary>
    /// <remarks>
    /// This property is used to define the sorting logic when querying data. The function provided should accept 
    /// an <see cref="IQueryable{T}"/> and return a sorted <see cref="IQueryable{T}"/>. It is typically leveraged 
    /// in dynamic query scenarios where runtime sorting is needed.
    /// </remarks>
    /// <example>
    /// Example of an ordering function:
    /// <code>
    /// Func<IQueryable<MyEntity>, IQueryable<MyEntity>> orderByDescending = query => 
    ///     query.OrderByDescending(entity => entity.SomeProperty);
    /// </code>
    /// </example>
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonIgnore]
    public Func<IQueryable<T>, IQueryable<T>>? OrderBy { get; set; }

    public PagingFilter()
    {
        
    }
    
    public PagingFilter(PagingFilter filter)
    {
        // Copies only the stored values from the given filter. FilterBy and OrderBy stay null.
        Copy(filter);
    }
    
    public PagingFilter(SearchFilter filter)
    {
        // A SearchFilter is also a PagingFilter, so this copies its stored values, date fields
        // included, into a filter with no date properties of its own.
        Copy(filter);
    }

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append("PagingFilter");
        builder.Append(" { ");
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');

        return builder.ToString();
    }

    protected override bool PrintMembers(System.Text.StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append("FilterBy = ");
        builder.Append(FilterBy);
        builder.Append(", OrderBy = ");
        builder.Append(OrderBy);
        return true;
    }

    public override int GetHashCode()
    {
        // Same combination as SearchFilter<T>. Expressions hash by reference, so rebuilt lambdas
        // change the hash.
        return (base.GetHashCode() * -1521134295 + 
                EqualityComparer<Expression<Func<T, bool>>?>.Default.GetHashCode(FilterBy)) * -1521134295 + 
                EqualityComparer<Func<IQueryable<T>, IQueryable<T>>?>.Default.GetHashCode(OrderBy);
    }

    /// <summary>
    /// FilterBy must be the same expression instance and OrderBy an equal delegate for two filters
    /// to be equal.
    /// </summary>
    public virtual bool Equals(PagingFilter<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other) && 
            EqualityComparer<Expression<Func<T, bool>>?>.Default.Equals(FilterBy, other.FilterBy) && 
            EqualityComparer<Func<IQueryable<T>, IQueryable<T>>?>.Default.Equals(OrderBy, other.OrderBy);
    }
    
    /// <summary>
    /// Used by "with". The expression and ordering delegate are shared with the original, not
    /// rebuilt.
    /// </summary>
    protected PagingFilter(PagingFilter<T> original) : base(original)
    {
        FilterBy = original.FilterBy;
        OrderBy = original.OrderBy;
    }
}
