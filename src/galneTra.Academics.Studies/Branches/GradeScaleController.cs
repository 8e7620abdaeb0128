/*
 * Gives grade scales the same add, get, patch and delete endpoints, each handing its arguments
 * straight to the generic ApiController base set up with the injected Factory.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Branches.EducationSystems;
using galneTra.Academics.ViewModels.Branches.GradeScales;
using galneTra.Academics.ViewModels.Branches.GradeScales.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Studies.Branches;

/// <summary>
/// Its endpoints are thin calls into the generic base; grade-scale rules belong in the forms or the
/// base, not here.
/// </summary>
public class GradeScaleController(Factory factory) : ApiController<GradeScale, GradeScaleModel, GradeScaleCreateForm, GradeScaleUpdateForm, GradeScaleController>(factory)
{
    /// <summary>
    /// The form reaches the base unchanged; no validation happens in this method.
    /// </summary>
    public Task<IActionResult> Add(GradeScaleCreateForm form) => AddAsync(form);

    /// <summary>
    /// The model is returned directly rather than wrapped in an IActionResult.
    /// </summary>
    public Task<GradeScaleModel> Get(Id id) => GetAsync<GradeScaleModel>(id);

    /// <summary>
    /// The patch document is bound from the body and applies only to properties of the update form
    /// type.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<GradeScaleUpdateForm> patchDocument) => UpdateAsync(id, patchDocument);

    /// <summary>
    /// No cancellation token is taken, so deletion runs to completion once started.
    /// </summary>
    public Task<IActionResult> Delete(Id id) => DeleteAsync(id);
}
