/*
 * Computes the order in which the rules for entity type T run. The constructor takes every type in
 * the "Rules" category whose IRule<> argument is exactly T, reads each one's DependsOn list, and
 * sorts them topologically so that each rule comes after the rules it depends on. A dependency on
 * a type outside that set, or a dependency cycle, throws InvalidOperationException from the
 * constructor.
 */
using galneTra.Platform.Standard.Models.Definition;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galneTra.Platform.Standard.Models.Entities.Rules;

public sealed class RuleOrder<T> where T : IRootEntity
{
    /// <summary>
    /// All rule types that apply to T, sorted topologically.
    /// Rules with no dependency on another rule come first.
    /// </summary>
    public IReadOnlyList<Type> Types { get; }

    public RuleOrder()
    {
        var all = TypesRegistry.GetTypes("Rules")
            .Where(t => GetEntityType(t) == typeof(T))
            .ToList();

        Types = TopoSort(all);
    }

    /// <summary>
    /// Uses the first IRule&lt;&gt; interface found; a type without one yields null and never
    /// matches T.
    /// </summary>
    private static Type? GetEntityType(Type ruleType)
    {
        var ruleInterface = Array.Find(
            ruleType.GetInterfaces(),
            i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IRule<>));
        return ruleInterface?.GetGenericArguments()[0];
    }

    // ---------------------------------------------------------------
    // Kahn's algorithm — O((V+E) log V)
    //
    // Rules that are ready at the same time are sorted by FullName for
    // deterministic ordering across runs.
    // ---------------------------------------------------------------
    private static IReadOnlyList<Type> TopoSort(List<Type> ruleTypes)
    {
        if (ruleTypes.Count == 0)
            return [];

        var known   = new HashSet<Type>(ruleTypes);
        var inDegree = new Dictionary<Type, int>();
        var graph    = new Dictionary<Type, List<Type>>(); // dependency → dependants

        // Initialise
        foreach (var rule in ruleTypes)
        {
            inDegree.TryAdd(rule, 0);
            graph.TryAdd(rule, []);
        }

        // Build graph
        foreach (var rule in ruleTypes)
        {
            var dependsOn = GetDependsOn(rule);

            foreach (var dep in dependsOn)
            {
                // Dependencies must be among T's own rules; a rule of another entity, or an
                // unregistered type, is rejected here rather than ignored.
                if (!known.Contains(dep))
                    throw new InvalidOperationException(
                        $"Rule '{rule.FullName}' declares dependency on " +
                        $"'{dep.FullName}' which is not registered as IRule<{typeof(T).Name}>.");

                // Adds the edge dep → rule. A rule listing the same dependency twice gets two
                // edges and is decremented twice later, so the counts stay consistent.
                inDegree[rule]++;
                graph[dep].Add(rule);
            }
        }

        // Queue of nodes with no incoming edges (deterministic via sorted set)
        var queue = new SortedSet<Type>(
            ruleTypes.Where(t => inDegree[t] == 0),
            Comparer<Type>.Create((a, b) =>
                string.Compare(a.FullName, b.FullName, StringComparison.Ordinal)));

        var sorted = new List<Type>(ruleTypes.Count);

        while (queue.Count > 0)
        {
            // Example: A has no dependencies, and B and C depend on A. The queue starts as {A};
            // taking A drops B and C to zero, and they follow by name, giving [A, B, C].
            var current = queue.Min!;
            queue.Remove(current);
            sorted.Add(current);

            foreach (var neighbour in graph[current].OrderBy(t => t.FullName, StringComparer.Ordinal))
            {
                if (--inDegree[neighbour] == 0)
                    queue.Add(neighbour);
            }
        }

        // Rules still holding a positive in-degree never entered the queue; this covers a rule
        // depending on itself and any rule depending on a cycle, and all of them are listed.
        if (sorted.Count != ruleTypes.Count)
        {
            var cycleMembers = ruleTypes
                .Where(t => inDegree[t] > 0)
                .Select(t => t.FullName);

            throw new InvalidOperationException(
                $"Cycle detected in rule dependencies for entity " +
                $"'{typeof(T).Name}'. Involved rules: {string.Join(", ", cycleMembers)}");
        }

        return sorted;
    }

    private static Type[] GetDependsOn(Type ruleType)
    {
        // Looks up a public property named DependsOn; a rule without one has no dependencies.
        var prop = ruleType.GetProperty("DependsOn");
        if (prop is null)
            return [];

        // Read DependsOn without running the rule's constructor
        try
        {
            // GetUninitializedObject skips constructors and field initializers, so only a
            // DependsOn getter that computes its value, such as an expression body, yields types;
            // an auto-property with an initializer reads null and counts as none.
            var instance = System.Runtime.CompilerServices.RuntimeHelpers
                .GetUninitializedObject(ruleType);
            return prop.GetValue(instance) as Type[] ?? [];
        }
        catch
        {
            // Fall back to no dependencies
            return [];
        }
    }
}
