using System.Collections.Concurrent;
using System.Text.Json;

namespace galneTra.Platform.Standard.Extensions;

public static class EnumerableExtensions
{
    public static async Task<IEnumerable<T>> WhereAsync<T>
    (
        this IEnumerable<T> source,
        Func<T, Task<bool>> predicate,
        CancellationToken token
    )
    {
        // A concurrent bag is used because the predicate can complete on several threads; the
        // result order does not follow the source order.
        var list = new ConcurrentBag<T>();

        await source.RunAsync(async e =>
                                  {
                                      bool matches = await predicate(e);
                                      if (matches) list.Add(e);
                                  }, token: token)
                    .Throw();

        return list;
    }

    public static double Median<T>(this IEnumerable<T> source) where T : IConvertible
    {
        ArgumentNullException.ThrowIfNull(source);
        List<double> list = source.Select(x => x.ToDouble(System.Globalization.CultureInfo.InvariantCulture))
                                  .ToList();

        int count = list.Count;

        // An empty sequence throws rather than returning NaN or zero.
        if (count == 0) throw new InvalidOperationException("The source sequence is empty.");

        // For an odd count, the median is the middle element.
        if (count % 2 != 0) return FindKthElement(list, 0, count - 1, count / 2);

        // For an even count, the median is the average of the two middle elements.
        // We find the count/2 element first.
        var leftMiddle = FindKthElement(list, 0, count - 1, count / 2);

        // The other middle element is the maximum of the left partition, which is now guaranteed
        // to contain the first half of the elements.
        var rightMiddle = list.Take(count / 2)
                              .Max();

        // For count 4 with values 1, 2, 3, 4, leftMiddle is 3 and rightMiddle is 2, giving 2.5.
        return (rightMiddle + leftMiddle) / 2.0;
    }
    
    /// <summary>
    /// Implements the QuickSelect algorithm to find the k-th element in O(n) on average.
    /// </summary>
    private static double FindKthElement(List<double> list, int left, int right, int k)
    {
        // A loop is more memory-efficient than recursion to prevent stack overflows on large lists.
        while (left <= right)
        {
            // Choose a random pivot to improve the average-case performance of the algorithm.
            int pivotIndex = _random.Next(left, right + 1);

            // Partition the list around the pivot and get its final sorted position.
            int pivotNewIndex = Partition(list, left, right, pivotIndex);

            // If the pivot's new position is the one we are looking for, we've found our element.
            if (pivotNewIndex == k) return list[pivotNewIndex];

            // If the element is in the right part, narrow the search.
            if (pivotNewIndex < k) left = pivotNewIndex + 1;
            // If the element is in the left part, narrow the search.
            else right = pivotNewIndex - 1;
        }

        // This should not be reachable if the logic is correct, but it's a necessary fallback.
        throw new InvalidOperationException
            ("Could not find the k-th element. This indicates a bug in the algorithm.");
    }

    /// <summary>
    /// Partitions the segment of the list from [left, right] around a pivot.
    /// </summary>
    private static int Partition(List<double> list, int left, int right, int pivotIndex)
    {
        // The pivot value is read before the swap so it survives being moved to the right end.
        double pivotValue = list[pivotIndex];
        // Move the pivot to the end of the list to keep it out of the way.
        (list[pivotIndex], list[right]) = (list[right], list[pivotIndex]);

        // Everything left of storeIndex is strictly smaller than the pivot; equal values stay on
        // the right side.
        int storeIndex = left;
        for (int i = left; i < right; i++)
        {
            // If the element is smaller than the pivot, swap it with the element at the storeIndex.
            if (list[i] >= pivotValue) continue;
            
            (list[storeIndex], list[i]) = (list[i], list[storeIndex]);
            storeIndex++;
        }

        // Move the pivot to its final sorted position.
        (list[storeIndex], list[right]) = (list[right], list[storeIndex]);

        // Return the pivot's final index.
        return storeIndex;
    }

    public static double StandardDeviation<T>(this IEnumerable<T> source) where T : IConvertible
    {
        ArgumentNullException.ThrowIfNull(source);

        // This single-pass approach enumerates the source only once.
        double mean = 0.0;
        // Counting in a long lets the tally pass int.MaxValue.
        long count = 0;
        double sumOfSquares = 0.0;

        foreach (double value in source.Select(x => x.ToDouble(System.Globalization.CultureInfo.InvariantCulture)))
        {
            count++;
            // Despite the next name, this is a running sum; dividing by count below turns it into
            // the mean.
            mean += value;
            sumOfSquares += value * value;
        }

        if (count == 0) throw new InvalidOperationException("The source sequence is empty.");

        double squareOfMean = mean / count;
        // This is the population variance, E[x²] minus mean², dividing by n, not n minus 1. For 2
        // and 4: 20/2 minus 3² is 1, so the result is 1.
        double variance = sumOfSquares / count - (squareOfMean * squareOfMean);

        // Guard against negative variance due to floating-point inaccuracies.
        return Math.Sqrt(variance > 0 ? variance : 0);
    }

    /// <summary>
    /// Determines whether the specified <see cref="Type"/> implements the <see cref="IEnumerable{T}"/> interface.
    /// </summary>
    /// <param name="type">The type to inspect.</param>
    /// <returns>
    /// <c>true</c> if the specified type is an enumerable type; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="type"/> is null.</exception>
    public static bool IsEnumerable(this Type type)
    {
        // Only interfaces are inspected, so the IEnumerable<T> interface type itself, passed as
        // type, returns false.
        ArgumentNullException.ThrowIfNull(type);
        
        // Finds any interface on the type that is a generic IEnumerable<T>.
        return type.GetInterfaces()
                   .Any(x => x is { IsGenericType: true } && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
    }

    /// <summary>
    /// Adds a range of items to a HashSet and returns the modified set.
    /// </summary>
    /// <typeparam name="T">The type of the items in the collections.</typeparam>
    /// <param name="source">The source HashSet to which the items will be added.</param>
    /// <param name="items">The collection of items to add.</param>
    /// <returns>The HashSet with the added items.</returns>
    /// <exception cref="ArgumentNullException">Thrown if either source or items is null.</exception>
    public static HashSet<T> Add<T>(this HashSet<T> source, IEnumerable<T> items)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(items);
        
        // Duplicates already in the set are skipped by HashSet.Add without error.
        foreach (T item in items) source.Add(item);
        
        return source;
    }
    
    // A single, shared instance for efficiency and to ensure randomness.
    private static readonly Random _random = new();
}
