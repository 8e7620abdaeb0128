/*
 * Extends the general query filter with a typed predicate and a typed ordering step for one
 * element type, so one object carries both the bound query values and LINQ logic. Both extra
 * members are skipped by Newtonsoft and by System.Text.Json, so a serialized filter holds only the
 * inherited values. Printing, hashing and equality run the base record's versions first and then
 * add the two members.
 */
using galneTra.Platform.Standard.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Newtonsoft.Json;
using Expression = System.Linq.Expressions.Expression;

namespace galneTra.Academics.ViewModels;

public record QueryFilter<T> : QueryFilter, IQueryFilter<T>
{
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Expression<Func<T, bool>>? FilterBy { get; set; }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Func<IQueryable<T>, IQueryable<T>>? OrderBy { get; set; }

    public QueryFilter() { }

    /// <summary>
    /// Runs the parameterless base constructor and then the inherited Copy; this constructor sets
    /// neither FilterBy nor OrderBy itself.
    /// </summary>
    public QueryFilter(QueryFilter queryFilter) { Copy(queryFilter); }

    public QueryFilter(SearchFilter searchFilter) : base(searchFilter) { }

    public QueryFilter(PagingFilter pagingFilter) : base(pagingFilter) { }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // The printed name carries no type argument, so this record and its non-generic base print
        // the same prefix.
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
        {
            builder.Append(", ");
        }

        builder.Append("FilterBy = ");
        builder.Append((object?)FilterBy);
        builder.Append(", OrderBy = ");
        builder.Append((object?)OrderBy);
        return true;
    }

    public override int GetHashCode()
    {
        // Expressions compare by reference and delegates by target and method, so two separately
        // written but identical lambdas give different hashes and make the filters unequal.
        return ((base.GetHashCode() * -1521134295) 
            + EqualityComparer<Expression<Func<T, bool>>?>.Default.GetHashCode(FilterBy)) * -1521134295 
            + EqualityComparer<Func<IQueryable<T>, IQueryable<T>>?>.Default.GetHashCode(OrderBy);
    }

    public virtual bool Equals(QueryFilter<T>? other)
    {
        return (object)this == other || ((base.Equals((QueryFilter?)other) 
            && EqualityComparer<Expression<Func<T, bool>>?>.Default.Equals(FilterBy, other!.FilterBy)) 
            && EqualityComparer<Func<IQueryable<T>, IQueryable<T>>?>.Default.Equals(this.OrderBy, other.OrderBy));
    }

    /// <summary>
    /// Only references are copied, so a with-copy shares the same expression tree and delegate as
    /// the original.
    /// </summary>
    protected QueryFilter(QueryFilter<T> original)
        : base(original)
    {
        FilterBy = original.FilterBy;
        this.OrderBy = original.OrderBy;
    }
}
