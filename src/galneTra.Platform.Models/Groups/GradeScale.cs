/*
 * A grade scale entry with a Name, Number, optional Value, Max, Alpha and Color. GradingSystem
 * links many of these through a many-to-many join.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System;
using System.Linq;

namespace galneTra.Platform.Models.Groups;

public class GradeScale : RootEntity<GradeScale>, IHaveName, IHaveNumber, IHaveDescription
{
    public string? Name { get; set; }
    public string? Number { get; set; }
    public string? Description { get; set; }
    public double? Value { get; set; }
    public double Max { get; set; }
    public string? Alpha { get; set; }
    public string? Color { get; set; }

    /// <summary>
    /// Doubles are compared exactly, so Max values of 9.999 and 10 make two distinct scales.
    /// </summary>
    public override bool Equals(GradeScale? other)
    {
        if (base.Equals(other) &&
            Name == other?.Name &&
            Number == other?.Number &&
            Value == other?.Value &&
            Max == other?.Max) return true;

        return false;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(base.GetHashCode(), Name, Number, Value, Max);
    }
}
