/*
 * Exposes add, get, patch and delete endpoints for education systems, each forwarding its
 * arguments to the ApiController base built from the injected Factory, with no state of its own.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Branches.EducationSystems;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using static galneTra.Academics.Models.Groups.EducationSystem;

namespace galneTra.Academics.Studies.Branches;

/// <summary>
/// Its endpoints are thin calls into the generic base, with the create and update forms as its
/// type arguments.
/// </summary>
public class EducationSystemController(Factory factory) : ApiController<EducationSystem, EducationSystemModel, EducationSystemCreateForm, EducationSystemUpdateForm, EducationSystemController>(factory)
{
    /// <summary>
    /// The bound form is passed on whole; this method adds no checks of its own.
    /// </summary>
    public Task<IActionResult> Add(EducationSystemCreateForm form) => AddAsync(form);

    /// <summary>
    /// Returns the model itself, so the framework serializes it as the response body.
    /// </summary>
    public Task<EducationSystemModel> Get(Id id) => GetAsync<EducationSystemModel>(id);

    /// <summary>
    /// Patch operations come from the request body and are typed against the update form, so their
    /// paths name that form's properties.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<EducationSystemUpdateForm> patchDocument) => UpdateAsync(id, patchDocument);

    public Task<IActionResult> Delete(Id id) => DeleteAsync(id);
}
