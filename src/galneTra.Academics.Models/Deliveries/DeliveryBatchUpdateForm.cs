/*
 * Declares an empty record that adds no members to its Model base.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.Models.Deliveries
{
    public record DeliveryBatchUpdateForm : Model
    {
    }
}
