/*
 * Exposes the finance library's payment controller in this app, forwarding the finance service and
 * factory unchanged.
 */
using galneTra.Academics.Finance;

using galneTra.Platform.Standard.Constructs;

namespace galneTra.App.Modules;

/// <inheritdoc />
public class PaymentController : galneTra.Academics.Finance.PaymentController
{
    public PaymentController(FinanceService finances, Factory factory) : base(finances, factory) {}
}
