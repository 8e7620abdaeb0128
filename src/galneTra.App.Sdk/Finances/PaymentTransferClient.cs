/*
 * Payment transfer client with a filtered listing, approve and cancel actions sent as PUTs
 * carrying only the id, and a count per organization.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.ViewModels.Finances;
using System.Text.Json;

namespace galneTra.App.Sdk.Finances;

public class PaymentTransferClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<PaymentTransferModel, PaymentTransferCreateForm, PaymentTransferUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    public IAsyncEnumerable<PaymentTransferModel> All(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<PaymentTransferModel>();

    /// <summary>
    /// Same call shape as Cancel: both send a PUT with no body argument and return the deserialized
    /// transfer model or null.
    /// </summary>
    public Task<PaymentTransferModel?> Approve(Id id)
    => Http.To(id).PutAsync<PaymentTransferModel>();

    public Task<PaymentTransferModel?> Cancel(Id id)
    => Http.To(id).PutAsync<PaymentTransferModel>();

    public Task<int> Count(Id organizationId)
    => Http.To(organizationId).GetAsync<int>();
}
