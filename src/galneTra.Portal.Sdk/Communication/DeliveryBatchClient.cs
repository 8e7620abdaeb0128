/*
 * Sends delivery batches to the portal API and reads inventory balances back. Each request is
 * authenticated with the bearer token held in the injected SDK settings. Both calls build their
 * address from SdkSetting.Uri with "/api/" and pass the caller's cancellation token through.
 */
using System.Text.Json;
using galneTra.Academics.Models.Deliveries;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Portal.ViewModels.MarketPlace.Inventories;

namespace galneTra.Portal.Sdk.Communication;

public class DeliveryBatchClient : ResilientHttpClient<DeliveryBatchClient>
{
	private readonly ISetting<SdkSetting> _portalSetting;

	public DeliveryBatchClient(ResilientHttpClient httpClient, JsonSerializerOptions jsonSerializerOptions, ISetting<SdkSetting> portalSetting)
		: base(httpClient, jsonSerializerOptions)
	{
		_portalSetting = portalSetting;
	}

	public Task<Id> Add(DeliveryBatchCreateForm entity, CancellationToken cancellation = default) 
	{
		// When no token is configured, Add fails early with a localized error that points the user
		// to the portal page. Report has no such check and throws ArgumentNullException for a
		// missing token instead.
		if (_portalSetting.Value?.Token == null)
		{
			throw new Error(R.You_are_not_connected_to_the_SMS_gateway, string.Format(R.Please_create_an_account_on__0__then_connect__1__first_, SdkSetting.Uri.With("/portal"), Lang.AppName));
		}
		// Posts the form to the "Add" action and returns the Id that the server sends back.
		return base.Http.To(SdkSetting.Uri.With("/api/") ?? throw new ArgumentNullException("Uri")).WithBearerToken(_portalSetting?.Value?.Token ?? throw new ArgumentNullException("Token")).With(cancellation)
			.PostAsync<Id>(entity, "Add");
	}

	public IAsyncEnumerable<InventoryBalance> Report(CancellationToken cancellation = default) 
	{
		// Switches the controller name to "inventory" and passes "sms" with the base address
		// before calling the "Report" action.
		return base.WithControllerName("inventory").To(SdkSetting.Uri.With("/api/") ?? throw new ArgumentNullException("Uri"), "sms").WithBearerToken(_portalSetting?.Value?.Token ?? throw new ArgumentNullException("Token")).With(cancellation)
			.EnumerateAsync<InventoryBalance>("Report");
	}
}
