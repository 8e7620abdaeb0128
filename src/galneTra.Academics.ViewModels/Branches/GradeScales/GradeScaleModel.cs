/*
 * Reuses every field of the grade scale creation form, unchanged, as the grade scale model.
 */
namespace galneTra.Academics.ViewModels.Branches.GradeScales;

public record GradeScaleModel : Forms.GradeScaleCreateForm;
