/*
 * Converts an average into a displayed grade string and the name of the scale band it falls in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Branches.GradeScales;
using galneTra.Platform.ViewModels.Branches.GradingSystems.Forms;

namespace galneTra.Platform.ViewModels.Branches.GradingSystems;

public record GradingSystemModel : CreateGradingSystemForm
{
    public String? Ticks { get; set; }
    public Dictionary<Double, KeyValue<String, Double>> Values { get; set; } = new Dictionary<Double, KeyValue<String, Double>>();
    public Double Step { get; set; }
    public String? Format { get; set; }
    public new virtual ICollection<GradeScaleModel> Scales { get; set; } = new HashSet<GradeScaleModel>();
    public (String? Grade, String? Alpha) Grade(Double avg)
    {
        // Bands sort by Value, then Max, and the first whose Max exceeds avg wins: bands (Value 1,
        // Max 10) and (Value 2, Max 20) give the second for avg 10, and none once avg reaches
        // every Max.
        var     scale = Scales.OrderBy(e => e.Value)
                              .ThenBy(e => e.Max)
                              .FirstOrDefault(e => avg < e.Max);
        // Weighted averaging, a fractional Precision or any fractional band Value switches output
        // to two decimals.
        var     isDecimal = AverageMethod == GradeAverageMethod.Weighted
                         || Precision % 1 > 0
                         || Scales.Any(e => e.Value % 1 > 0);
        // Normal averaging or no matching band shows the average itself; otherwise the band's
        // Value is shown, falling back to avg when it is null.
        return  AverageMethod == GradeAverageMethod.Normal
             || scale is null
                 ? (String(avg), scale?.Name)
                 : (String(scale.Value.HasValue ? scale.Value.Value : avg), scale.Name);

        String? String(Double? number)
        {
            return isDecimal
                       ? $"{number:F2}"
                       : $"{number:0}";
        }
    }
}
