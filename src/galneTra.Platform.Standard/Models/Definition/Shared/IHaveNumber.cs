namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents a row with Number, it could be a number reference in the row
/// </summary>
public interface IHaveNumber
{
    /// <summary>
    /// Number is a string, so it can hold references that are not numeric.
    /// </summary>
    string? Number { get; set; }
}
