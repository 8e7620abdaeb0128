/*
 * Formats a numeric grade or average as display text from a grading system's scales, printing a
 * number (optionally out of the system maximum) or the matching band's letter.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Data.Standard;
using System.Linq;

namespace galneTra.Academics.Studies.Evaluations;

public static class Extensions
{
    public static string GradeValue(this GradingSystem gradingSystem, double avg, bool isAvg = true)
    {
        // Bands are sorted by Value, then by Max, and the first whose Max exceeds avg wins; for
        // example, with bands (Value 1, Max 10) and (Value 2, Max 14), avg 12 picks Value 2.
        var gradeScale = gradingSystem.Scales.OrderBy(e => e.Value).ThenBy(e => e.Max).FirstOrDefault(e => avg < e.Max);
        bool isDecimal = isAvg ? gradingSystem.AverageMethod == GradeAverageMethod.Gpa
            || gradingSystem.Precision % 1 > 0
            || gradingSystem.Scales.Any(e => e.Value % 1 > 0) : gradingSystem.Precision % 1 > 0;

        if (gradingSystem.AverageMethod == GradeAverageMethod.Avg || gradeScale is null)
            return Stringify(avg);
        else if (isAvg)
        {
            return Stringify(gradeScale.Value ?? avg);
        }
        else if (gradeScale.Alpha is null)
            return Stringify(avg);

        return gradeScale.Alpha;

        string Stringify(double? number) => $"{((isDecimal ? $"{number:F2}" : $"{number:0}"))}" + (gradingSystem.AverageMethod == GradeAverageMethod.Avg
            ? isAvg ? ($" /{gradingSystem.Max}") : "" : "");
    }

    /// <summary>
    /// The same day and offset at the given time of day; a null time leaves the date unchanged.
    /// </summary>
    public static DateTimeOffset SetTime(this DateTimeOffset date, TimeOnly? time)
        => time is null ? date : new DateTimeOffset(date.Date + time.Value.ToTimeSpan(), date.Offset);
}
