/*
 * Payment client that, on top of the inherited create and update support for payments, serves
 * reporting calls: per-student and recurring time series, totals by method, expected versus
 * collected amounts, and label lists. Each call adds filters or ids to the inherited Http builder
 * and then fetches one result or streams items.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Shared;

using galneTra.Platform.ViewModels.Finance;
using galneTra.Academics.ViewModels.Finances;
using System.Text.Json;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.App.Sdk.Finances;

public class PaymentClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<PaymentModel, PaymentCreateForm, PaymentUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Looks up by installId yet returns a group payment plan model, not a payment.
    /// </summary>
    public Task<GroupPaymentPlanModel?> Invoice(Id installId)
    => Http.To(installId).GetAsync<GroupPaymentPlanModel>();

    /// <summary>
    /// Items are BCL KeyValuePair structs keyed by timestamp, not the KeyValue type that ByMethod
    /// returns.
    /// </summary>
    public IAsyncEnumerable<KeyValuePair<DateTimeOffset, MoneyModel>> ByStudent(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<KeyValuePair<DateTimeOffset, MoneyModel>>();

    /// <summary>
    /// Filters are added before the excludeQueued flag here, the reverse of the flag-first order
    /// used elsewhere; excludeQueued is nullable and defaults to false.
    /// </summary>
    public IAsyncEnumerable<PaymentModel> All(bool? excludeQueued = false, params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).With(excludeQueued, nameof(excludeQueued)).EnumerateAsync<PaymentModel>();

    public Task<KeyValue<string, MoneyModel>[]?> ByMethod(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<KeyValue<string, MoneyModel>[]>();

    public IAsyncEnumerable<NamedValue<DateTimeOffset, decimal>> RecurringRevenue(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<NamedValue<DateTimeOffset, decimal>>();

    public IAsyncEnumerable<KeyValueTotal<string, decimal>> MonthlyExpectedCollected(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<KeyValueTotal<string, decimal>>();

    /// <summary>
    /// schoolId goes through To and both flags are added by name; with the defaults, neither
    /// expenses nor incomes are excluded.
    /// </summary>
    public Task<string[]?> Labels(Id? schoolId, bool? excludeExpenses = false, bool? excludeIncomes = false)
    => Http.To(schoolId).With(excludeExpenses, nameof(excludeExpenses)).With(excludeIncomes, nameof(excludeIncomes)).GetAsync<string[]>();
}
