// Stand-in for the NinjaNye.SearchExtensions package: filters a query on selected string properties with
// StartsWith / Contains and ranks the rows by term hits, all as expression trees a LINQ provider (EF Core) can translate.
using System.Linq.Expressions;
using System.Reflection;
using NinjaNye.SearchExtensions.Models;

namespace NinjaNye.SearchExtensions;

public static class QueryableExtensions
{
    /// <summary>Starts a search over the given string properties.</summary>
    public static QueryableStringSearch<T> Search<T>(this IQueryable<T> source, params Expression<Func<T, string>>[] properties) =>
        new(source, properties);
}

public class QueryableStringSearch<T>
{
    static readonly MethodInfo StartsWithMethod = typeof(string).GetMethod(nameof(string.StartsWith), [typeof(string)])!;
    static readonly MethodInfo ContainsMethod = typeof(string).GetMethod(nameof(string.Contains), [typeof(string)])!;
    static readonly MethodInfo ReplaceMethod = typeof(string).GetMethod(nameof(string.Replace), [typeof(string), typeof(string)])!;

    readonly ParameterExpression _row = Expression.Parameter(typeof(T), "e");
    readonly Expression[] _properties;
    readonly List<string> _terms = [];
    IQueryable<T> _source;

    internal QueryableStringSearch(IQueryable<T> source, Expression<Func<T, string>>[] properties)
    {
        _source = source;
        _properties = properties.Select(p => new Rebind(p.Parameters[0], _row).Visit(p.Body)).ToArray();
    }

    /// <summary>Keeps rows where any selected property starts with any of the terms.</summary>
    public QueryableStringSearch<T> StartsWith(params string[] terms) => Filter(StartsWithMethod, terms);

    /// <summary>Keeps rows where any selected property contains any of the terms.</summary>
    public QueryableStringSearch<T> Containing(params string[] terms) => Filter(ContainsMethod, terms);

    /// <summary>Projects each row with its hit count: how many times the search terms occur in the selected properties.</summary>
    public IQueryable<IRanked<T>> ToRanked()
    {
        Expression hits = Expression.Constant(0);
        foreach (var property in _properties)
        foreach (var term in _terms.Where(t => t.Length > 0).Distinct())
        {
            var text = Expression.Coalesce(property, Expression.Constant(""));
            var removed = Expression.Call(text, ReplaceMethod, Expression.Constant(term), Expression.Constant(""));
            var count = Expression.Divide(Expression.Subtract(Length(text), Length(removed)), Expression.Constant(term.Length));
            hits = Expression.Add(hits, count);
        }
        var ranked = Expression.MemberInit(Expression.New(typeof(Ranked<T>)),
            Expression.Bind(typeof(Ranked<T>).GetProperty(nameof(Ranked<T>.Hits))!, hits),
            Expression.Bind(typeof(Ranked<T>).GetProperty(nameof(Ranked<T>.Item))!, _row));
        return _source.Select(Expression.Lambda<Func<T, Ranked<T>>>(ranked, _row));
    }

    QueryableStringSearch<T> Filter(MethodInfo method, string[] terms)
    {
        _terms.AddRange(terms);
        Expression any = Expression.Constant(false);
        foreach (var property in _properties)
        foreach (var term in terms)
            any = Expression.OrElse(any, Expression.AndAlso(
                Expression.NotEqual(property, Expression.Constant(null, typeof(string))),
                Expression.Call(property, method, Expression.Constant(term))));
        _source = _source.Where(Expression.Lambda<Func<T, bool>>(any, _row));
        return this;
    }

    static Expression Length(Expression text) => Expression.Property(text, nameof(string.Length));

    sealed class Rebind(ParameterExpression from, ParameterExpression to) : ExpressionVisitor
    {
        protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : node;
    }
}
