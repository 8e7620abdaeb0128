/*
 * Empty payload-free record for service providers. Its equality contract keeps it distinct from
 * other Model records.
 */
using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.ViewModels.Communication.ServiceProviders;


public record ServiceProviderModel : Model
{
    protected override Type EqualityContract => typeof(ServiceProviderModel);
}
