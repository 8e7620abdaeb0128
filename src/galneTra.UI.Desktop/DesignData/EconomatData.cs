/*
 * Design-time holder of a settable invoice list for preview binding.
 */
using galneTra.Academics.ViewModels.Finances;

namespace galneTra.UI.Desktop.DesignData;

internal class EconomatData
{
    public List<InvoiceModel> Invoices { get; set; }
}
