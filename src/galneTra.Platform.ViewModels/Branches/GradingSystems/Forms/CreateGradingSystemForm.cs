/*
 * Collects what a new grading system needs beyond its name: score range, passing mark, precision,
 * averaging method and grade scales.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.ViewModels.Branches.GradeScales.Forms;

namespace galneTra.Platform.ViewModels.Branches.GradingSystems.Forms;

public record CreateGradingSystemForm : UpdateGradingSystemForm
{
    public String? Description { get; set; }
    public GradeRepresentation Representation { get; set; }
    public GradeAverageMethod AverageMethod { get; set; }
    public Country Country { get; set; }
    public Double Min { get; set; }
    public Double? Passing { get; set; }
    public Double Max { get; set; }
    public Double Precision { get; set; }
    /// <summary>
    /// GradingSystemModel hides this with its own Scales, so a model read through this type exposes
    /// this separate, initially empty set.
    /// </summary>
    public virtual ICollection<CreateGradeScaleForm>? Scales { get; set; } = new HashSet<CreateGradeScaleForm>();
}
