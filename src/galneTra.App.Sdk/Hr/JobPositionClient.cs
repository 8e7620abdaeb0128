/*
 * Typed client for job positions with no members of its own: it passes the shared resilient HTTP
 * client and JSON options to the generic base.
 */
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Hr.Jobs;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using System.Text.Json;

namespace galneTra.App.Sdk.Hr
{
    public class JobPositionClient(ResilientHttpClient httpClient, JsonSerializerOptions jsonSerializerOptions)
        : ResilientHttpClient<JobPositionModel, JobPositionCreateForm, JobPositionUpdateForm>(httpClient,
                                                                                              jsonSerializerOptions);
}
