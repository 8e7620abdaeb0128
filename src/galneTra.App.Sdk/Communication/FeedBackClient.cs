/*
 * Feedback client with no members of its own. Its behavior comes entirely from the generic base
 * typed with the feedback model and forms.
 */
using System.Text.Json;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Communication.FeedBacks;

namespace galneTra.App.Sdk.Communication
{
    public class FeedBackClient : ResilientHttpClient<FeedBackModel, FeedBackCreateForm, FeedBackUpdateForm>
    {
        public FeedBackClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : base(resilientHttpClient, jsonSerializerOptions) { }
    }
}
