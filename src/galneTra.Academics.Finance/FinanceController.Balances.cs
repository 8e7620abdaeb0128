/*
 * Sums a staff context's payments that are not linked to an invoice into a balance: negative
 * amounts become the total owed and positive amounts become what was paid, both priced in the
 * context's country and currency.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PaymentEntity = galneTra.Platform.Models.Finance.Payments.Payment;

namespace galneTra.Academics.Finance
{
    public sealed partial class FinanceController : ApiController<PaymentEntity, PaymentModel, PaymentCreateForm, PaymentUpdateForm, FinanceController>
    {
        public new async Task<BalanceModel> GetBalances(QueryFilter queryFilter, CancellationToken token = default)
        {
            // The tuple's second item scopes the payment queries, and its fourth item supplies the
            // money metadata.
            var balanceData = await _finances.GetStaffContext(queryFilter, token);
            var context = balanceData.Item2;

            var payment = _finances.Payments(queryFilter, context);

            // Negating negative amounts makes Total positive; for example, unlinked amounts -30,
            // -20 and +50 give Total 50 and Paid 50, and any invoiced payment is excluded from
            // both.
            var totalValue = await payment.Where(e => e.InvoiceId == null && e.Amount.Value < 0)
                .SumAsync(e => -e.Amount.Value, token);

            var totalIn = await _finances.Payments(queryFilter, context).Where(e => e.InvoiceId == null && e.Amount.Value > 0)
                .SumAsync(e => e.Amount.Value, token);

            // Both figures share the same Country and Currency, so they stay comparable.
            return new BalanceModel
            {
                Total = new MoneyModel
                {
                    Value = totalValue,
                    Country = balanceData.Item4.Item2,
                    Currency = balanceData.Item4.Item3
                },
                Paid = new MoneyModel
                {
                    Value = totalIn,
                    Country = balanceData.Item4.Item2,
                    Currency = balanceData.Item4.Item3
                }
            };
        }
    }
}
