using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Branches.EducationSystems;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Mvc;
using static galneTra.Academics.Models.Groups.EducationSystem;

namespace galneTra.Academics.Studies.Branches;

/// <summary>
/// No members of its own: the generic base supplies every endpoint, with the create and update
/// forms as its type arguments.
/// </summary>
public class EducationSystemController(Factory factory) : ApiController<EducationSystem, EducationSystemModel, EducationSystemCreateForm, EducationSystemUpdateForm, EducationSystemController>(factory);
