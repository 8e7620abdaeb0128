using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Models;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.MarketPlace.Deliveries.Item
{
}
