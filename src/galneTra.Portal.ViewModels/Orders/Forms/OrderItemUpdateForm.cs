namespace galneTra.Portal.ViewModels.Orders.Forms
{
    /// <summary>
    /// Shared partial form for create and update.
    /// </summary>
    public record OrderItemUpdateForm : Platform.Standard.Models.Model
    {
    }
}
