/*
 * Serves grading systems over the API by passing each call straight to the injected grading
 * service, which does the work. The base controller is typed with the grading system create and
 * update forms, and it gets the factory. Get returns one model for a query filter, ByEvent returns
 * the model for an event id, and Query streams the models that match a filter.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Shared;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.EducationSystems;
using galneTra.Academics.ViewModels.Branches.GradeScales;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Studies.Branches;

public class GradingSystemController(Factory factory, IGradingService grading) : ApiController<GradingSystem, GradingSystemModel, GradingSystemCreateForm, GradingSystemUpdateForm, GradingSystemController>(factory)
{
    /// <summary>
    /// The grading service given to the constructor, kept for the three read methods below.
    /// </summary>
    private readonly IGradingService _grading = grading;

    public Task<GradingSystemModel> Get([FromQuery] QueryFilter queryFilter, CancellationToken token) => _grading.GetGradingSystem(queryFilter, token);

    public Task<GradingSystemModel> ByEvent(Id eventId, CancellationToken token) => _grading.GetGradingSystemByEvent(eventId, token);

    /// <summary>
    /// Results are streamed as the service yields them rather than gathered into one list first.
    /// </summary>
    public IAsyncEnumerable<GradingSystemModel> Query([FromQuery] QueryFilter queryFilter, CancellationToken token) => _grading.QueryGradingSystems(queryFilter, token);
}
