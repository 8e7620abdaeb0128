/*
 * Records one change: the target object and action, plus an optional property and value.
 */
using System.Reflection;

namespace galneTra.Platform.Standard.Models.Shared;

public sealed class DiffItem
{
    public required object Target { get; init; }

    public PropertyInfo? Property { get; init; }

    public object? Value { get; init; }

    public required DiffAction Action { get; init; }
}
