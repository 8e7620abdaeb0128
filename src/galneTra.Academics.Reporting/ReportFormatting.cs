using System.Globalization;

namespace galneTra.Academics.Reporting;

/// <summary>
/// Date texts the report builders print: short dates in the current culture, birthdays in full.
/// </summary>
public static class ReportFormatting
{
    public static string ToShortDate(this DateTime date) => date.ToString("d", CultureInfo.CurrentCulture);

    public static string? ToShortDate(this DateTime? date) => date?.ToShortDate();

    public static string? ToBirthDay(this DateTime? date) => date?.ToString("D", CultureInfo.CurrentCulture);

    public static string ToBirthDay(this DateTime date) => date.ToString("D", CultureInfo.CurrentCulture);
}
