/*
 * Sends feedback forms to the portal's "business" controller. It uses the resilient HTTP client
 * from the base class. The target address comes from the static SdkSetting.Uri, which is checked
 * for null on every call.
 */
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.ViewModels.Communication.FeedBacks;
using galneTra.Portal.ViewModels.Definitions;
using System.Text.Json;


namespace galneTra.Portal.Sdk
{
    public class BusinessSdkClient : ResilientHttpClient<FeedBackModel, FeedBackCreateForm, FeedBackUpdateForm>
    {
        private readonly ISetting<SdkSetting> _portalSetting;

        public BusinessSdkClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions, ISetting<SdkSetting> portalSetting) : base(resilientHttpClient, jsonSerializerOptions)
        {
            _portalSetting = portalSetting;
        }

        public Task FeedBack(FeedBackCreateForm entity, CancellationToken cancellation)
        {
            // If SdkSetting.Uri is null, an ArgumentNullException is thrown before any request is
            // built. Otherwise the form is posted to the "FeedBack" action of the "business"
            // controller, honouring the caller's cancellation token.
            return Http.To(SdkSetting.Uri ?? throw new System.ArgumentNullException(nameof(_portalSetting)))
                .WithControllerName("business")
                .With(cancellation)
                .PostAsync(entity, nameof(FeedBack));
        }
    }
}
