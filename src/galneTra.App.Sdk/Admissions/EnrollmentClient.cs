/*
 * Reads enrollment data for students, groups and campaigns over HTTP, on the generic resilient
 * client whose Http builder every method here uses. Ids and options go into the request through To
 * and filters through With. The request name comes from the method name through nameof, so
 * renaming a method changes the name that is sent.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Admissions;

public class EnrollmentClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<EnrollmentModel, EnrollmentCreateForm, EnrollmentUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    public IAsyncEnumerable<EnrollmentModel> All(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<EnrollmentModel>(nameof(All));

    /// <summary>
    /// When omitted, asOfDate stays null and is handed to To together with the student id.
    /// </summary>
    public Task<EnrollmentModel> Level(Id studentId, DateTimeOffset? asOfDate = default)
        => Http.To(studentId, asOfDate).GetAsync<EnrollmentModel>(nameof(Level));

    public Task<EnrollmentModel> By(Id studentId)
        => Http.To(studentId).GetAsync<EnrollmentModel>(nameof(By));

    /// <summary>
    /// Uses the same request name "By" as the one-id overload, so the two requests differ only in
    /// the values passed to To.
    /// </summary>
    public Task<EnrollmentModel> By(Id studentId, Id groupId)
        => Http.To(studentId, groupId).GetAsync<EnrollmentModel>(nameof(By));

    public IAsyncEnumerable<EnrollmentModel> Levels(Id studentId)
        => Http.To(studentId).EnumerateAsync<EnrollmentModel>(nameof(Levels));

    /// <summary>
    /// Streams achievement models rather than enrollment models for the student.
    /// </summary>
    public IAsyncEnumerable<AchievementModel> History(Id studentId)
        => Http.To(studentId).EnumerateAsync<AchievementModel>(nameof(History));

    public IAsyncEnumerable<SearchModel> Eligible(Id groupId, Id campaignId)
        => Http.To(groupId, campaignId).EnumerateAsync<SearchModel>(nameof(Eligible));

    /// <summary>
    /// Reads one TreeNode for the campaign rather than streaming results.
    /// </summary>
    public Task<TreeNode> Breakdown(Id campaignId)
        => Http.To(campaignId).GetAsync<TreeNode>(nameof(Breakdown));
}
