/*
 * Registers the mappings between communication entities and their view model and form types when
 * constructed. The email provider's update form is mapped in both directions by chaining. The SMS
 * and email detail entities map to view model types with the same names, so those targets are
 * written with their full namespace.
 */
using galneTra.Platform.Models.Communication.Socials;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Communication.Deliveries;
using galneTra.Platform.ViewModels.Communication.FeedBacks;
using galneTra.Platform.ViewModels.Communication.ServiceProviders;

namespace galneTra.Platform.Models.Communication;

public class ModelMapper : ModelMap
{
	public ModelMapper()
	{
		Map<FeedBack, FeedBackModel, FeedBackCreateForm, FeedBackUpdateForm>();
        Map<DeliveryItem, DeliveryItemModel, DeliveryItemCreateForm, DeliveryItemUpdateForm>();
        Map<EmailServiceProvider, ServiceProviderModel>();
        Map<EmailServiceProvider, EmailServiceProviderUpdateFrom>().Map<EmailServiceProviderUpdateFrom, EmailServiceProvider>();
        Map<EmailDeliveryDetails, ViewModels.Communication.Deliveries.Details.EmailDeliveryDetails>();
        Map<SmsDeliveryDetails, ViewModels.Communication.Deliveries.Details.SmsDeliveryDetails>();
	}
}
