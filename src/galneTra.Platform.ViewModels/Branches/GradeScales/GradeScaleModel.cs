/*
 * Gives the grade-scale creation form a model type that GradingSystemModel keeps in its Scales.
 */
using System.Text.Json;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Branches.GradeScales.Forms;

namespace galneTra.Platform.ViewModels.Branches.GradeScales;

public record GradeScaleModel : CreateGradeScaleForm;
