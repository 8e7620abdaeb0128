/*
 * Client for disciplines and the staff specialties tied to them, built on the shared generic HTTP
 * client for DisciplineModel. Besides plain queries, it reads disciplines grouped by track or
 * group, a staff member's specialty list and tree, the staff linked to a discipline, and the
 * disciplines of one group that are not courses for another. Each call puts ids in the path with
 * To or values in the query with With, and names its endpoint after the method.
 */
using System.Text.Json;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.ViewModels.Studies.Disciplines.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;

namespace galneTra.App.Sdk.Studies;

public class DisciplineClient : ResilientHttpClient<DisciplineModel, DisciplineCreateForm, DisciplineUpdateForm>
{
    public DisciplineClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
        : base(resilientHttpClient, jsonSerializerOptions)
    {
    }

    /// <summary>
    /// Discipline id first, then group id, the reverse of CourseClient.Delete.
    /// </summary>
    public Task Delete(Id disciplineId, Id groupId)
        => Http.To(disciplineId, groupId).DeleteAsync(nameof(this.Delete));

    /// <summary>
    /// A PATCH with the staff id and then the discipline id in the path. The flag travels as the
    /// query value "specialty" and is true unless the caller passes false, so one call carries
    /// either value.
    /// </summary>
    public Task Specialty(Id? staffId, Id? disciplineId, bool specialty = true)
        => Http.To(staffId, disciplineId)
            .With(specialty, nameof(specialty))
            .PatchAsync(nameof(this.Specialty));

    public IAsyncEnumerable<DisciplineModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<DisciplineModel>(nameof(this.Query));

    public IAsyncEnumerable<CourseModel> ByStudent(Id studentId)
        => Http.To(studentId).EnumerateAsync<CourseModel>(nameof(this.ByStudent));
    
    /// <summary>
    /// showAll is sent under its parameter name; its effect on the tree is decided by the endpoint.
    /// </summary>
    public IAsyncEnumerable<HierarchicalModel> SpecialtyTree(Id staffId, bool showAll)
        => Http.To(staffId).With(showAll,nameof(showAll)).EnumerateAsync<HierarchicalModel>(nameof(this.SpecialtyTree));

    public IAsyncEnumerable<TrackGroupsModel> ByTracks(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<TrackGroupsModel>(nameof(this.ByTracks));

    public IAsyncEnumerable<HierarchicalModel> ByGroups(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<HierarchicalModel>(nameof(this.ByGroups));

    public IAsyncEnumerable<SpecialtyModel> Specialties(Id staffId)
        => Http.To(staffId).EnumerateAsync<SpecialtyModel>(nameof(this.Specialties));

    public IAsyncEnumerable<StaffModel> Staffs(Id? disciplineId)
        => Http.To(disciplineId).EnumerateAsync<StaffModel>(nameof(this.Staffs));
    /// <summary>
    /// groupId goes into the path before forGroupId.
    /// </summary>
    public IAsyncEnumerable<DisciplineModel> NonCourses(Id groupId, Id forGroupId)
        => Http.To(groupId, forGroupId).EnumerateAsync<DisciplineModel>(nameof(this.NonCourses));

    /// <summary>
    /// Returns the whole list in one response instead of streaming it like the other readers here.
    /// </summary>
    public Task<List<string>> StudyLanguages()
        => Http.GetAsync<List<string>>(nameof(this.StudyLanguages));
}
