/*
 * Streams a balance per interval of the query filter: each interval narrows the filter, the
 * single-filter Balance overload computes it, and results are yielded in interval order as keyed
 * pairs.
 */
using System.Runtime.CompilerServices;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Finance;

namespace galneTra.Academics.Finance;

public sealed partial class FinanceController :
    ApiController<Payment, PaymentModel, PaymentCreateForm, PaymentUpdateForm, FinanceController>
{
    /// <summary>
    /// EnumeratorCancellation lets a token given through WithCancellation reach each overload call.
    /// </summary>
    public async IAsyncEnumerable<KeyValue<string, BalanceModel>> Balance(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default)
    {
        // At most twelve intervals are used; any after the twelfth are dropped.
        foreach (var (key, (from, to)) in queryFilter.Intervals().Take(12))
        {
            // Each balance is awaited before it is yielded, so intervals are computed one at a
            // time.
            yield return new(key, await Balance(queryFilter.During(from, to), token));
        }
    }
}
