/*
 * Client for group payment plans that adds lookups beyond the inherited create and update support:
 * one plan by a triple of ids, and filtered queries returning plans singly or as a stream.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.ViewModels.Finances;
using System.Text.Json;

namespace galneTra.App.Sdk.Finances;

public class GroupPaymentPlanClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<GroupPaymentPlanModel, GroupPaymentPlanCreateForm, GroupPaymentPlanUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// All three ids are nullable and are passed to To in this order, so callers must keep the
    /// order id, groupId, campaignId.
    /// </summary>
    public Task<GroupPaymentPlanModel?> Get(Id? id, Id? groupId, Id? campaignId)
    => Http.To(id, groupId, campaignId).GetAsync<GroupPaymentPlanModel>();

    public IAsyncEnumerable<GroupPaymentPlanModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<GroupPaymentPlanModel>();

    /// <summary>
    /// Streams the same model type as Query, while Invoice fetches a single one, so invoices are
    /// read here as GroupPaymentPlanModel.
    /// </summary>
    public IAsyncEnumerable<GroupPaymentPlanModel> Invoices(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<GroupPaymentPlanModel>();

    public Task<GroupPaymentPlanModel?> Invoice(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<GroupPaymentPlanModel>();
}
