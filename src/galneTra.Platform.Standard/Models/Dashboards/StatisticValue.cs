using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Dashboards;

/// <summary>
/// Represents a simple statistic value e.g. number of employees, participants, members, etc.
/// </summary>
public record StatisticValue(string Name = null, int? Value = null, string Color = null, string Prefix = null, string Suffix = null, bool? Trend = null) : IHaveName;
