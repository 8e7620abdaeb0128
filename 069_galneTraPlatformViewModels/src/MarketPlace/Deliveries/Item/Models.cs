using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Communication.Notifications;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Secure;
using galneTra.Platform.ViewModels.Identity.Users;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.MarketPlace.Deliveries.Item
{
}
