using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Dashboards;

/// <summary>
/// Represents dashboard data for a bar chart, including a name, a set of named values, and a collection of data points
/// grouped by integer values.
/// </summary>
/// <remarks>A BarData instance encapsulates the information required to render a bar chart on a dashboard,
/// providing both the categorical names and the corresponding value points for each bar.</remarks>
public record BarData : IHaveName
{
    /// <summary>
    /// Gets or sets the name associated with this instance.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the set of integer-based data points associated with the object.
    /// </summary>
    /// <remarks>Only unique data points are retained; attempting to add duplicates will not affect the
    /// collection.</remarks>
    public HashSet<ListValue<int>> Bars { get; set; }

    /// <summary>
    /// Gets or sets a collection of named values associated with the object.
    /// </summary>
    /// <remarks>The collection maintains only unique entries; adding a duplicate entry will not result in multiple
    /// items.</remarks>
    public HashSet<NamedValues<NamedValue>> Values { get; set; }
}
