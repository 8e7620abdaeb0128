/*
 * Describes one grade band: an average below Max falls into it, and a set Value can replace the
 * displayed average.
 */
using System;
using System.Text.Json;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Platform.ViewModels.Branches.GradeScales.Forms;

public record CreateGradeScaleForm : UpdateGradeScaleForm
{
    public String?  Description { get; set; }
    public Double?  Value { get; set; }
    public Double   Max { get; set; }
    public String?  Alpha { get; set; }
}
