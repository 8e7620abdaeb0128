/*
 * Extends the grading system update form with the settings needed to create a grading system: its
 * description, representation, average method, country, numeric range and precision, and its grade
 * scales. The constructor starts the scale set empty, so callers can add scales without a null
 * check. Unlike the base form's Name, these are plain auto-properties.
 */
using galneTra.Academics.ViewModels.Branches.GradeScales.Forms;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Platform.Standard.Culture;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;

public record GradingSystemCreateForm : GradingSystemUpdateForm
{
    public string? Description { get; set; } 
    public GradeRepresentation Representation { get; set; }
    public GradeAverageMethod AverageMethod { get; set; }
    public Country Country { get; set; } 
    public double Min { get; set; }
    public double? Passing { get; set; }
    public double Max { get; set; }
    public double Precision { get; set; }
    public virtual ObservableHashSet<GradeScaleCreateForm> Scales { get; set; }

    public GradingSystemCreateForm()
    {
        Scales = new ObservableHashSet<GradeScaleCreateForm>();
    }
}
