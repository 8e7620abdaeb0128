/*
 * Lists, approves, cancels and counts a school's bank transfers. Listing and counting are
 * addressed by the school's Id, while approving and cancelling are addressed by the transfer's own
 * Id.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.BankTransfers;
using galneTra.Platform.ViewModels.Finances.BankTransfers.Forms;
using System.Text.Json;

namespace galneTra.App.Sdk.Finances
{
    public class BankTransferClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<BankTransferModel, CreateBankTransferForm, UpdateBankTransferForm>(resilientHttpClient, jsonSerializerOptions)
    {
        /// <summary>
        /// The filters are optional. With none, an empty array is passed.
        /// </summary>
        public IAsyncEnumerable<BankTransferModel> All(Id schoolId,
                                                       params
                                                       Action<QueryFilter>[]
                                                        queryFilterFuncs) => Http.To(schoolId)
                                                                                 .With(queryFilterFuncs)
                                                                                 .EnumerateAsync<BankTransferModel>(nameof(All));
        /// <summary>
        /// Approve and Cancel send a PUT carrying no form to the transfer's Id and return the
        /// transfer as the service reports it after the change.
        /// </summary>
        public Task<BankTransferModel> Approve(Id id) => Http.To(id).PutAsync<BankTransferModel>(nameof(Approve));
        public Task<BankTransferModel> Cancel(Id id) => Http.To(id).PutAsync<BankTransferModel>(nameof(Cancel));
        /// <summary>
        /// Returns only a number for the school, so no transfer models are streamed back.
        /// </summary>
        public Task<int> Count(Id schoolId) => Http.To(schoolId).GetAsync<int>(nameof(Count));
    }
}
