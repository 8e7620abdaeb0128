using System.Linq.Expressions;
using Newtonsoft.Json;

namespace galneTra.Platform.Standard.Models;

/// <summary>
/// Represents the search filter object that encapsulates various search-related properties and criteria.
/// </summary>
/// <typeparam name="T">The type of entity on which the search is going to be based.</typeparam>
public record SearchFilter<T> : SearchFilter, IQueryFilter<T>
{
    /// <summary>
    /// Gets or sets an expression that represents a filtering criterion for querying data.
    /// </summary>
    /// <remarks>
    /// This property is typically used in scenarios where dynamic filtering of data is required,
    /// such as in data access layers or repositories. The expression defines the conditions that a
    /// query should meet to include a specific record in the result set.
    /// </remarks>
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonIgnore]
    public Expression<Func<T, bool>>? FilterBy { get; set; }

    /// <summary>
    /// Gets or sets a function that defines how the data should be ordered when querying.
    /// </summary>
    /// <remarks>
    /// The provided function operates on an <see cref="IQueryable{T}"/> and returns an ordered
    /// <see cref="IQueryable{T}"/>. This allows for sorting operations to be
    /// applied dynamically during queries.
    /// </remarks>
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonIgnore]
    public Func<IQueryable<T>, IQueryable<T>>? OrderBy { get; set; }
    
    public SearchFilter()
    {
        
    }
    
    public SearchFilter(PagingFilter filter)
    {
        Copy(filter);
    }
    
    /// <summary>
    /// Copy brings only the stored filter values. FilterBy and OrderBy start null.
    /// </summary>
    public SearchFilter(SearchFilter filter)
    {
        Copy(filter);
    }

    /// <summary>
    /// The record copy constructor used by "with" shares FilterBy and OrderBy by reference; the
    /// copy does not get new expressions or delegates.
    /// </summary>
    protected SearchFilter(SearchFilter<T> original) : base(original)
    {
        FilterBy = original.FilterBy;
        OrderBy = original.OrderBy;
    }

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append("SearchFilter");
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
        // Combines the base hash with the two members using the usual record multiplier.
        // Expressions hash by reference, so two identical lambdas built separately give different
        // hashes.
        return (base.GetHashCode() * -1521134295 + 
                EqualityComparer<Expression<Func<T, bool>>?>.Default.GetHashCode(FilterBy)) * -1521134295 + 
                EqualityComparer<Func<IQueryable<T>, IQueryable<T>>?>.Default.GetHashCode(OrderBy);
    }

    /// <summary>
    /// Expression equality is by reference, so filters holding equal but separately built FilterBy
    /// expressions are not equal. Delegates compare by target and method.
    /// </summary>
    public virtual bool Equals(SearchFilter<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other) && 
            EqualityComparer<Expression<Func<T, bool>>?>.Default.Equals(FilterBy, other.FilterBy) && 
            EqualityComparer<Func<IQueryable<T>, IQueryable<T>>?>.Default.Equals(OrderBy, other.OrderBy);
    }
}
