/*
 * Builds Entity Framework string include paths from an anonymous-object lambda and applies them to
 * a query. Each shape is walked by Collect, which turns every member chain into a dotted path,
 * then repeated paths are dropped and each is passed to Include.
 */
namespace galneTra.Academics.Schools;

using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

/// <summary>
/// Eager loading by anonymous shapes: every navigation named in <c>e => new { e.A.B, X = new { e.C } }</c>
/// is included; scalar members stop the path at their owner.
/// </summary>
internal static class QueryableExtensions
{
    /// <summary>
    /// Starts from the repository as the query and applies each shape's includes to the result of
    /// the previous shape.
    /// </summary>
    public static IQueryable<T> Include<T>(this IRepository<T> repository, Expression<Func<T, object>>[] shapes) where T : class, IRootEntity, IHaveId
        => shapes.Aggregate((IQueryable<T>)repository, Include);

    public static IQueryable<T> Include<T>(this IRepository<T> repository, IQueryable<T> query, Expression<Func<T, object>> shape) where T : class, IRootEntity, IHaveId
        => Include(query, shape);

    public static Task<T?> FirstEagerAsync<T>(this IRepository<T> repository, IQueryable<T> query, CancellationToken token) where T : class, IRootEntity, IHaveId
        => query.FirstOrDefaultAsync(token);

    public static Task<T?> FirstObjectAsync<T>(this IQueryable<T> query, CancellationToken token)
        => query.FirstOrDefaultAsync(token);

    public static Task<T?> FirstObjectEagerAsync<T>(this IQueryable<T> query, Expression<Func<T, bool>> predicate, CancellationToken token)
        => query.FirstOrDefaultAsync(predicate, token);

    private static IQueryable<T> Include<T>(IQueryable<T> query, Expression<Func<T, object>> shape) where T : class, IRootEntity, IHaveId
    {
        var paths = new List<string>();
        Collect(shape.Body, paths);
        // Distinct drops repeats such as new { e.A.Id, e.A.Name }, where both members give "A".
        return paths.Distinct().Aggregate(query, (q, path) => q.Include(path));
    }

    private static void Collect(Expression expression, List<string> paths)
    {
        switch (expression)
        {
            // Nested anonymous objects are NewExpressions too, so every argument is visited
            // recursively.
            case NewExpression created:
                foreach (var argument in created.Arguments) Collect(argument, paths);
                break;
            // Value-type members are boxed to object by a Convert node, which is unwrapped here.
            case UnaryExpression unary:
                Collect(unary.Operand, paths);
                break;
            case MemberExpression member:
                var names = new List<string>();
                // Walks from the last member back toward the parameter. Trailing scalars are
                // skipped until a navigation appears, and then every owner is prepended. Example:
                // e.A.B.Id gives "A.B". Other node kinds add nothing.
                for (Expression? e = member; e is MemberExpression m; e = m.Expression)
                    if (IsNavigation(m.Type) || names.Count > 0) names.Insert(0, m.Member.Name);
                if (names.Count > 0) paths.Add(string.Join('.', names));
                break;
        }
    }

    /// <summary>
    /// Collections are reference types, so they count as navigations.
    /// </summary>
    private static bool IsNavigation(Type type) => !type.IsValueType && type != typeof(string) && type != typeof(byte[]);
}
