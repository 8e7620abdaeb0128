using System.Text;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Mvc;
using M = Microsoft.AspNetCore.Mvc.FromQueryAttribute;

namespace galneTra.Platform.Standard.Models;

/// <summary>
/// Represents a filter used for paginating data in a query.
/// </summary>
/// <remarks>
/// The <see cref="PagingFilter"/> type defines properties for implementing paginated data retrieval, including
/// the ability to specify the page number, page size, and sorting order. It inherits basic filtering functionality
/// from the <see cref="QueryFilterBase"/> class.
/// <para>
/// Use this class to configure how data should be fetched in segments, particularly in scenarios requiring
/// large data sets to be displayed across multiple pages. Sorting can be applied to ensure consistent ordering
/// of the returned data.
/// </para>
/// </remarks>
public record PagingFilter : QueryFilterBase
{
    /// <summary>
    /// Upper bound for Take. Larger requests are clamped to 1000 on both set and get.
    /// </summary>
    private const int _maxTake = 1000;
    /// <summary>
    /// Page size used when Take is unset or not positive.
    /// </summary>
    private const int _defaultTake = 30;

    /// <summary>
    /// Keeps PagingFilter from equalling a derived filter with the same stored values.
    /// </summary>
    protected override Type EqualityContract => typeof(PagingFilter);

    /// <summary>
    /// Gets or sets a value indicating the organization that the user is filtering by.
    /// </summary>
    /// <inheritdoc />
    [FromQueryCase("OrganizationId")]
    public new Id? OrganizationId
    {
        get => Get(nameof(OrganizationId)) as Id?;
        set => Set(value, nameof(OrganizationId));
    }

    /// <summary>
    /// Gets or sets the value of the property used for performing search operations.
    /// </summary>
    /// <remarks>
    /// Use this property to specify a string that will be used as a search query.
    /// Ensure the value is case-sensitive or case-insensitive based on how the implementing system processes the search operation.
    /// </remarks>
    [M(Name = "search")]
    public new string? Search
    {
        get => Get(nameof(Search)) as string;
        set => Set(value, nameof(Search));
    }

    /// <summary>
    /// Gets or sets the comma separated list of property names to use as your OrderBy can be descending.
    /// </summary>
    [M(Name = "order_by")]
    public new string? OrderBy
    {
        get => Get(nameof(OrderBy)) as string;
        set => Set(value, nameof(OrderBy));
    }

    /// <summary>
    /// Gets or sets the number of items to skip.
    /// </summary>
    [M(Name = "skip")]
    public new int Skip
    {
        // Reads 0 when unset. The setter removes the key for zero or negative values, so only
        // positive skips are stored.
        get => Get(nameof(Skip)) as int? ?? 0;
        set
        {
            if (value <= 0)
            {
                Remove(nameof(Skip));
                return;
            }
            
            Set(value, nameof(Skip));
        }
    }
    
    /// <summary>
    /// Gets or sets the number of items to take in a query or operation.
    /// </summary>
    [M(Name = "take")]
    public new int Take
    {
        get
        {
            // Zero or negative reads as 30, and 1000 or more reads as 1000. For example, a stored
            // 250 reads as 250.
            var value = Get<int>(nameof(Take));
            return value switch
            {
                <= 0          => _defaultTake,
                >= _maxTake => _maxTake,
                _ => value
            };    
        }
        set
        {
            // Setting 30 removes the key, because reading an unset Take already yields 30. Setting
            // 5000 stores 1000.
            if (value <= 0 || value == _defaultTake)
            {
                Remove(nameof(Take));
                return;
            }
            
            Set(Math.Min(value, _maxTake), nameof(Take));
        }
    }
    
    /// <summary>
    /// Converts the current <see cref="PagingFilter"/> instance to a <see cref="SearchFilter{T}"/> of specified type.
    /// </summary>
    /// <typeparam name="T">The type to be used in <see cref="SearchFilter{T}"/>.</typeparam>
    /// <returns>A new <see cref="SearchFilter{T}"/> instance initialized with the current state of <see cref="PagingFilter"/>.</returns>
    public SearchFilter<T> Of<T>() => new(this);

    /// <summary>
    /// Configures the organization filter for the current paging operation.
    /// </summary>
    /// <param name="organizationId">The unique identifier of the organization to filter by. Pass <see langword="null"/> to clear the filter.</param>
    /// <returns>The updated <see cref="PagingFilter"/> instance with the organization filter applied.</returns>
    public PagingFilter WithOrganization(Id? organizationId)
    {
        // Mutates and returns this same instance rather than a copy, so calls can be chained.
        OrganizationId = organizationId;
        return this;
    }

    /// <summary>
    /// Configures the paging filter with a specified search query.
    /// </summary>
    /// <param name="search">The search query to use for filtering results.</param>
    /// <returns>The updated instance of <see cref="PagingFilter"/> with the specified search query configured.</returns>
    public PagingFilter WithSearch(string? search)
    {
        Search = search;
        return this;
    }

    /// <summary>
    /// Configures the number of items to take in the paging filter.
    /// </summary>
    /// <param name="take">The number of items to include in the result set.</param>
    /// <returns>The updated <see cref="PagingFilter"/> instance with the specified number of items to take.</returns>
    public PagingFilter WithTake(int take)
    {
        Take = take;
        return this;
    }
    
    /// <summary>
    /// Normalizes the `Search` property by converting it to lowercase and trimming whitespace.
    /// </summary>
    /// <remarks>
    /// This method ensures that the `Search` property is consistently formatted by removing any
    /// leading or trailing whitespace and transforming the text to lowercase for uniformity in comparisons or storage.
    /// </remarks>
    public void Normalize()
    {
        // Only Search is touched. Take and Skip are already bounded by their accessors.
        Search = Search?.ToLower().Trim();
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("PagingFilter");
        builder.Append(" { ");
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');

        return builder.ToString();
    }

    /// <summary>
    /// Take and Skip print their clamped values, not the raw stored ones.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append("OrganizationId = ");
        builder.Append(OrganizationId.ToString());
        builder.Append(", Search = ");
        builder.Append(Search);
        builder.Append(", OrderBy = ");
        builder.Append(OrderBy);
        builder.Append(", Skip = ");
        builder.Append(Skip.ToString());
        builder.Append(", Take = ");
        builder.Append(Take.ToString());
        return true;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public virtual bool Equals(PagingFilter? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }
    
    protected PagingFilter(PagingFilter original) : base(original)
    {
    }

    public PagingFilter()
    {
        
    }
}
