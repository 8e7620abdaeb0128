namespace galneTra.Platform.Standard.Models.Definition.Dates;

/// <summary>
/// A period from StartOn to EndsOn; null on either side leaves it open.
/// </summary>
public interface IDateRange<TDate>
{
    TDate StartOn { get; }
    TDate EndsOn { get; }
}

public interface IDateRange : IDateRange<DateTimeOffset?>
{
}
