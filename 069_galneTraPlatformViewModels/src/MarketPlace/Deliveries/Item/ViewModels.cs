using AutoMapper;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Communication.Notifications;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Validation.Extenstions;
using galneTra.Platform.ViewModels.Identity.Users;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.MarketPlace.Deliveries.Item
{
}
