/*
 * Read-only finance reporting client: every method adds caller query filters to the inherited Http
 * builder and then either fetches one deserialized result with GetAsync or streams items with
 * EnumerateAsync. No create or update form types are given to the base, which is parameterized by
 * the client class itself.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Shared;

using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Platform.Standard.Models.Currencies;
using System.Text.Json;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.App.Sdk.Finances;

public sealed class FinanceClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<FinanceClient>(resilientHttpClient, jsonSerializerOptions)
{
    public Task<FinancialStatement?> Statement(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<FinancialStatement>();

    /// <summary>
    /// A lambda cannot bind to the leading bool parameters, so a caller passing filters
    /// positionally must supply both flags first; both flags default to false and are added by
    /// parameter name before the filters.
    /// </summary>
    public IAsyncEnumerable<InvoiceModel> ByStudents(bool excludeSolvents = false, bool excludeInsolvents = false, params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(excludeSolvents, nameof(excludeSolvents)).With(excludeInsolvents, nameof(excludeInsolvents)).With(queryFilterFuncs).EnumerateAsync<InvoiceModel>();

    public Task<DebtAgingModel?> DebtAging(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<DebtAgingModel>();

    public Task<OperationalAlertsModel?> OperationalAlerts(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<OperationalAlertsModel>();

    /// <summary>
    /// Same body and result type as Statement; only the member differs.
    /// </summary>
    public Task<FinancialStatement?> StatementBySchool(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<FinancialStatement>();

    public IAsyncEnumerable<KeyValue<string, BalanceModel>> Statements(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<KeyValue<string, BalanceModel>>();

    public Task<BalanceHierarchy?> Breakdown(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<BalanceHierarchy>();

    public IAsyncEnumerable<NamedValue<MoneyModel>> Debtors(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<NamedValue<MoneyModel>>();

    /// <summary>
    /// Direct, CollectionRate and Balance share this body and all deserialize a BalanceModel, so
    /// only the member distinguishes the three calls.
    /// </summary>
    public Task<BalanceModel?> Direct(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<BalanceModel>();

    public Task<BalanceModel?> CollectionRate(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<BalanceModel>();

    public Task<BalanceModel?> Balance(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).GetAsync<BalanceModel>();
}
