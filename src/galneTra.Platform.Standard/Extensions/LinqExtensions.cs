/*
 * Extension methods over sequences, queues, collections, async streams, LINQ queries and an EF
 * Core DbContext. Search builds one LIKE predicate per selector and joins them through the private
 * Or helper, while FirstAsync and the id-based FirstOrDefaultAsync filter on the Id that IHaveId
 * exposes. The ICollection Remove, Deduplicate, AddRange and Add change the collection they
 * receive and return that same instance. The iterator methods run lazily, so their argument checks
 * and their work happen only when the result is enumerated. The two tree queries read the mapped
 * table name from the model and follow ParentId links with recursive SQL.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;

using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using static galneTra.Platform.Standard.Models.Error;

namespace galneTra.Platform.Standard.Extensions;

public static class LinqExtensions
{
    /// <summary>
    /// Yields only the items for which predicate is false. Because this is an iterator, a null
    /// argument throws on the first MoveNext, not at the call.
    /// </summary>
    public static IEnumerable<T> Remove<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(predicate);

        foreach (var item in source.Where(item => !predicate(item)))
        {
            yield return item;
        }
    }

    /// <summary>
    /// For a variable typed as ICollection this overload is preferred over the IEnumerable one, and
    /// it removes the matches from the collection itself.
    /// </summary>
    public static IEnumerable<T> Remove<T>(this ICollection<T> source, Func<T, bool> predicate)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(predicate);

        // The snapshot lets items be removed from source without changing the sequence that is
        // being enumerated.
        var sourceCol = source.ToList();

        foreach (var item in sourceCol.Where(predicate))
        {
            source.Remove(item);
        }

        
        return source;
    }

    /// <summary>
    /// Calls the parameterless generic DbContext.Set&lt;T&gt;() for a Type known only at run time.
    /// The cast to IQueryable&lt;object&gt; relies on covariance, so it holds for reference entity
    /// types.
    /// </summary>
    public static IQueryable<object> Set(this DbContext context, Type type)
    {
        return (IQueryable<object>)context
            .GetType()
            .GetMethod("Set", Type.EmptyTypes)
            ?.MakeGenericMethod(type)
            .Invoke(context, null);
    }

    public static IQueryable<TIType> Set<TIType>(this DbContext context, Type type)
    {
        return (IQueryable<TIType>)context
            .GetType()
            .GetMethod("Set", Type.EmptyTypes)
            ?.MakeGenericMethod(type)
            .Invoke(context, null);
    }

    /// <summary>
    /// Removes up to count items, and only as they are enumerated. It stops early when the queue
    /// empties, and a count of zero or less yields nothing.
    /// </summary>
    public static IEnumerable<T> Dequeue<T>(this Queue<T> queue, int count)
    {
        for (var i = 0; i < count; i++)
        {
            if (queue.Count == 0) yield break;

            yield return queue.Dequeue();
        }
    }
    
    /// <summary>
    /// The predicate is a delegate, so AsEnumerable loads every row and filters in memory; all the
    /// work runs synchronously before the task is returned.
    /// </summary>
    public static async Task<List<TSource>> WhereAsync<TSource>(this IQueryable<TSource> source,
        Func<TSource, bool> predicate, CancellationToken cancellationToken = new())
    {
        var results = new List<TSource>();

        foreach (var item in source.AsEnumerable().Where(predicate))
        {
            results.Add(item);
        }

        return results;
    }
    
    public static Task<TEntity> FirstOrDefaultAsync<TEntity>(this IQueryable<TEntity> source, long? id, CancellationToken token) where TEntity : IHaveId
    {
        return source.FirstOrDefaultAsync(e => e.Id == id, cancellationToken: token)!;
    }
    
    public static async Task<TEntity> FirstAsync<TEntity>(this IQueryable<TEntity> source, long? id, CancellationToken token) where TEntity : IHaveId
    {        
        // A missing row turns into the exception built by NotFound for this entity type and id.
        return await source.FirstOrDefaultAsync(e => e.Id == id, cancellationToken: token) ?? throw NotFound<TEntity>(id);
    }
    
    /// <summary>
    /// An empty source gives TimeSpan.Zero, and a total beyond TimeSpan's range throws
    /// OverflowException from the + operator.
    /// </summary>
    public static TimeSpan Sum<TSource>(this IEnumerable<TSource> source, Func<TSource, TimeSpan> selector)
    {
        return source
            .Select(selector)
            .Aggregate(TimeSpan.Zero, (t1, t2) => t1 + t2);
    }
    
    /// <summary>
    /// Awaits each selector call in turn, so the calls never overlap and the results keep the
    /// source order.
    /// </summary>
    public static async Task<List<TResult>> SelectAsync<T, TResult>(this IEnumerable<T> source, Func<T, Task<TResult>> selector)
    {
        var result = new List<TResult>();

        foreach (var item in source)
        {
            result.Add(await selector(item));
        }

        return result;
    }
    
    /// <summary>
    /// Returns how many elements are strictly smaller than mark, or -1 if mark is absent. For
    /// example, marks [3, 1, 3, 5] give 1 for mark 3 and -1 for mark 4.
    /// </summary>
    public static int Rank<T>(this IEnumerable<T> marks, T mark) where T : struct, IComparable<T>
    {
        ArgumentNullException.ThrowIfNull(marks);

        var countSmall = 0;
        var containsEqual = false;

        foreach (var t in marks)
        {
            if (t.CompareTo(mark) < 0)
            {
                countSmall++;
            }
            else if (t.CompareTo(mark) == 0)
            {
                containsEqual = true;
            }
        }

        if (!containsEqual) return -1;

        return countSmall;
    }
    
    public static IQueryable<TSource> Search<TSource>(this IQueryable<TSource> source, string pattern,
        params Expression<Func<TSource, string>>[] matchExpressionSelectors)
    {
        // A null or empty pattern leaves the query unfiltered.
        if (string.IsNullOrEmpty(pattern)) return source;
        
        var concatMethod = typeof(string).GetMethod("Concat", [typeof(object), typeof(object)])!;
        var predicates = new List<Expression<Func<TSource, bool>>>();
        
        foreach (var lambda in matchExpressionSelectors)
        {
            // Builds EF.Functions.Like(selected string, "%" + pattern + "%") with string.Concat,
            // so the pattern matches anywhere in the value. Any % or _ inside the pattern also
            // acts as a wildcard.
            var body = Expression.Call(typeof(DbFunctionsExtensions), "Like", null, Expression.Constant(EF.Functions), lambda.Body,
                Expression.Add(
                    Expression.Add(
                        Expression.Constant("%"),
                        Expression.Constant(pattern), concatMethod),
                    Expression.Constant("%"), concatMethod));
        
            var predicate = Expression.Lambda<Func<TSource, bool>>(body, lambda.Parameters);
            predicates.Add(predicate);
        }

        // With a non-empty pattern and no selectors, First throws InvalidOperationException.
        var outerBody = predicates.First();

        if (predicates.Count > 1)
        {
            foreach (var predicate in predicates.Skip(1))
            {
                outerBody = Or(outerBody, predicate);
            }
        }
        
        source = source.Where(outerBody);

        return source;
    }
    
    /// <summary>
    /// Runs exp2 through a ParameterUpdateVisitor given both lambdas' first parameters, then joins
    /// the two bodies with Expression.Or, which on bool operands is a logical OR that evaluates
    /// both sides.
    /// </summary>
    private static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> exp1, Expression<Func<T, bool>> exp2)
    {
        var visitor = new ParameterUpdateVisitor(exp2.Parameters.First(), exp1.Parameters.First());
        exp2 = (Expression<Func<T, bool>>)visitor.Visit(exp2);
        return Expression.Lambda<Func<T, bool>>(Expression.Or(exp1.Body, exp2.Body), exp2.Parameters);
    }
    
    /// <summary>
    /// Passes items through until the source ends. When MoveNextAsync throws, a handler that
    /// returns true leads to another MoveNextAsync call, and one that returns false ends the
    /// sequence quietly.
    /// </summary>
    public static async IAsyncEnumerable<T> Catch<T>(this IAsyncEnumerable<T> source, Func<Exception, bool> handler,
        [EnumeratorCancellation] CancellationToken token)
    {
        await using var e = source.GetAsyncEnumerator(token);

        bool hasNext = true;
        do
        {
            try
            {
                hasNext = await e.MoveNextAsync();
            }
            catch (Exception ex)
            {
                // continue jumps to the while test, where hasNext still holds its earlier true
                // value, so the loop asks the enumerator again; it keeps asking for as long as it
                // throws and the handler returns true.
                if (handler(ex)) continue;

                yield break;
            }

            if (hasNext)
            {
                yield return e.Current;
            }
        } while (hasNext);
    }
    
    /// <summary>
    /// A source with fewer than two items gives default.
    /// </summary>
    public static TSource? SecondOrDefault<TSource>(this IEnumerable<TSource> source) => source.Skip(1).FirstOrDefault();
    
    public static bool ContainsBy<T>(this IEnumerable<T> source, Func<T, bool> predicate) =>
        source.Any(predicate);

    /// <summary>
    /// Keeps the first item for each key and drops later items with the same key. The finally block
    /// disposes the enumerator even when the consumer stops early.
    /// </summary>
    public static async IAsyncEnumerable<TSource> DistinctBy<TSource, TKey>(this IAsyncEnumerable<TSource> source, Func<TSource, TKey> propertySelector)
    {
        ArgumentNullException.ThrowIfNull(source);

        var enumerator = source.GetAsyncEnumerator(default);

        try
        {
            var identities = new HashSet<TKey>();

            while (await enumerator.MoveNextAsync().ConfigureAwait(false))
            {
                if (!identities.Add(propertySelector(enumerator.Current))) continue;

                yield return enumerator.Current;
            }

            identities.Clear();
        }
        finally
        {
            if (enumerator != null)
            {
                await enumerator.DisposeAsync();
            }
        }
    }
    
    /// <summary>
    /// Removes every item whose key occurs more than once, including the first copy. For keys [a,
    /// b, a], both a items are removed and only b is left.
    /// </summary>
    public static ICollection<TSource> Deduplicate<TSource, TKey>(this ICollection<TSource> source, Func<TSource, TKey> propertySelector)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(propertySelector);

        var items = source.GroupBy(propertySelector).ToList();
        var keysWithDuplicates = items.Where(g => g.Count() > 1).Select(g => g.Key).ToHashSet();

        if (keysWithDuplicates.Count == 0) return source;

        // The matches are collected first because source cannot be changed while it is being
        // enumerated.
        var theDups = source.Where(item => keysWithDuplicates.Contains(propertySelector(item))).ToList();

        foreach (var theDup in theDups)
        {
            source.Remove(theDup);
        }
        
        return source;
    }
    
    /// <summary>
    /// Yields the items for which propertySelector returns false.
    /// </summary>
    public static IEnumerable<TSource> Except<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> propertySelector)
    {
        ArgumentNullException.ThrowIfNull(source);

        var items = new HashSet<TSource>();
        
        foreach (var item in source)
        {
            if (propertySelector(item)) continue;
            
            items.Add(item);
            yield return item;
        }
        
        items.Clear();
    }
    
    /// <summary>
    /// A null count returns the whole source and 0 returns an empty sequence. Any other value goes
    /// to Enumerable.Take, which yields nothing for a negative count.
    /// </summary>
    public static IEnumerable<TSource> Take<TSource>(this IEnumerable<TSource> source, int? count)
    {
        return (count is { } v)
            ? v == 0 ? [] : Enumerable.Take(source, v)
            : source;
    }
    
    public static void ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
    {
        foreach (var item in source)
            action(item);
    }
    
    /// <summary>
    /// Duplicates are ignored by HashSet.Add, and the same set is returned so calls can be chained.
    /// </summary>
    public static HashSet<T> AddRange<T>(this HashSet<T> source, IEnumerable<T> items)
    {
        foreach (var item in items)
            source.Add(item);

        return source;
    }
    
    public static ICollection<T> Add<T>(this ICollection<T> source, IEnumerable<T> items)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(items);
        
        foreach (var item in items)
            source.Add(item);

        return source;
    }
    
    /// <summary>
    /// Splits the source into at most count chunks of ceiling(n / count) items. For example, 10
    /// items and count 3 give chunks of 4, 4 and 2, while 2 items and count 3 give only two chunks.
    /// </summary>
    public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> source, int count)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentOutOfRangeException.ThrowIfLessThan(count, 1);

        if (!source.TryGetNonEnumeratedCount(out var countValue))
        {
            countValue = source.Count();
        }

        if (countValue == 0) yield break;
        
        var itemsPerPage = countValue / count + (countValue % count > 0 ? 1 : 0);

        if (itemsPerPage == 0) yield break;

        for (var i = 0; i < count; i++)
        {
            var start = i * itemsPerPage;
            var amount = itemsPerPage;

            if (start >= countValue) break;

            if (start + amount > countValue)
            {
                amount = countValue - start;
            }
            
            // Each chunk is a lazy Skip/Take over source, so every chunk enumerates source again.
            yield return source.Skip(start).Take(amount);
        }
    }
    
     /// <summary>
     /// Returns the ids of every descendant of rootId at any depth; the root itself is left out.
     /// Throws InvalidOperationException when T has no mapped entity or table.
     /// </summary>
     public static async Task<List<long>> GetDescendantIdsAsync<T>(
        this DbContext db,
        long rootId,
        CancellationToken token)
        where T : class, IHaveChildren
    {
        var entityType = db.Model.FindEntityType(typeof(T))
                         ?? throw new InvalidOperationException("Entity not mapped");

        var table = entityType.GetTableName()
                    ?? throw new InvalidOperationException("No table");

        // Only the table name from the model is placed in the SQL text, and rootId goes in as the
        // {0} parameter. The recursion adds the children of each row it has found until a level
        // finds no children.
        var sql = $$"""
                   WITH cte AS (
                       SELECT Id
                       FROM {{table}}
                       WHERE ParentId = {0}

                       UNION ALL

                       SELECT c.Id
                       FROM {{table}} c
                       INNER JOIN cte p ON c.ParentId = p.Id
                   )
                   SELECT Id FROM cte
                   """;

        return await db.Database
            .SqlQueryRaw<long>(sql, rootId)
            .ToListAsync(token);
    }

    /// <summary>
    /// Returns the ParentId chain above nodeId, starting with its own parent, up to the row whose
    /// ParentId is null.
    /// </summary>
    public static async Task<List<long>> GetAncestorIdsAsync<T>(
        this DbContext db,
        long nodeId,
        CancellationToken token)
        where T : class, IHaveChildren
    {
        var entityType = db.Model.FindEntityType(typeof(T))
                         ?? throw new InvalidOperationException("Entity not mapped");

        var table = entityType.GetTableName()
                    ?? throw new InvalidOperationException("No table");

        // Each step looks up the row whose Id equals the previous ParentId. The null ParentId at
        // the top of the tree joins no row, which ends the recursion, and the final WHERE removes
        // that null.
        var sql = $$"""
                   WITH cte AS (
                       SELECT ParentId
                       FROM {{table}}
                       WHERE Id = {0}

                       UNION ALL

                       SELECT p.ParentId
                       FROM {{table}} p
                       INNER JOIN cte c ON p.Id = c.ParentId
                   )
                   SELECT ParentId
                   FROM cte
                   WHERE ParentId IS NOT NULL
                   """;

        return await db.Database
            .SqlQueryRaw<long>(sql, nodeId)
            .ToListAsync(token);
    }
}
