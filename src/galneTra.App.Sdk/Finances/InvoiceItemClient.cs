/*
 * Reads invoice items and the money tied to them. It lists items by student or by group, fetches
 * one item's invoice or balance for a student, and returns totals per student or per campaign.
 * Each method addresses its target through the Id values given to To and names the action after
 * itself.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Shared;
using System.Text.Json;
using galneTra.Platform.Standard.Models.Currencies;

namespace galneTra.App.Sdk.Finances
{
    public class InvoiceItemClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<InvoiceItemModel, CreateInvoiceItemForm, UpdateInvoiceItemForm>(resilientHttpClient, jsonSerializerOptions)
    {
        /// <summary>
        /// Query and ByGroup differ only in whether the Id is a student's or a group's. Both are
        /// plain Id, so passing the wrong one still compiles.
        /// </summary>
        public IAsyncEnumerable<InvoiceItemModel> Query(Id studentId, params Action<QueryFilter>[] queryFilterFuncs) => Http.To(studentId)
                                                                                                                            .With(queryFilterFuncs)
                                                                                                                            .EnumerateAsync<InvoiceItemModel>(nameof(Query));
        public IAsyncEnumerable<InvoiceItemModel> ByGroup(Id groupId, params Action<QueryFilter>[] queryFilterFuncs) => Http.To(groupId)
                                                                                                                             .With(queryFilterFuncs)
                                                                                                                             .EnumerateAsync<InvoiceItemModel>(nameof(ByGroup));
        /// <summary>
        /// Invoice and Balance take the item Id first and the student Id second. Both are the same
        /// type, so a swapped pair is not caught at compile time.
        /// </summary>
        public Task<BillingPlanModel> Invoice(Id invoiceItemId, Id studentId) => Http.To(invoiceItemId, studentId)
                                                                                     .GetAsync<BillingPlanModel>(nameof(Invoice));
        public Task<MoneyModel> Balance(Id invoiceItemId, Id studentId) => Http.To(invoiceItemId, studentId)
                                                                               .GetAsync<MoneyModel>(nameof(Balance));
        /// <summary>
        /// Comes back as a double, unlike the due and paid totals, which come back as MoneyModel.
        /// </summary>
        public Task<double> AdvancementByStudent(Id studentId) => Http.To(studentId)
                                                                      .GetAsync<double>(nameof(AdvancementByStudent));
        public Task<MoneyModel> DueByStudent(Id studentId) => Http.To(studentId)
                                                                  .GetAsync<MoneyModel>(nameof(DueByStudent));
        public Task<MoneyModel> PaidByStudent(Id studentId) => Http.To(studentId)
                                                                   .GetAsync<MoneyModel>(nameof(PaidByStudent));
        /// <summary>
        /// Campaign-wide progress comes back as an AdvancementModel rather than the single double
        /// returned for a student.
        /// </summary>
        public Task<AdvancementModel> AdvancementByCampaign(Id campaignId) => Http.To(campaignId)
                                                                                  .GetAsync<AdvancementModel>(nameof(AdvancementByCampaign));
    }
}
