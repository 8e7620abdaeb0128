/*
 * Invoice client whose per-student calls route by a student id and return invoice streams, a
 * progress figure or money totals; Query instead takes caller filters.
 */
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.ViewModels.Finances;
using System.Text.Json;

namespace galneTra.App.Sdk.Finances;

public class InvoiceClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<InvoiceModel, InvoiceCreateForm, InvoiceUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    public IAsyncEnumerable<InvoiceModel> ByStudent(Id? studentId)
    => Http.To(studentId).EnumerateAsync<InvoiceModel>();

    /// <summary>
    /// QueryFilter is written with its namespace because galneTra.Academics.ViewModels is not
    /// imported in this file.
    /// </summary>
    public IAsyncEnumerable<InvoiceModel> Query(params Action<Academics.ViewModels.QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<InvoiceModel>();

    /// <summary>
    /// The result is a non-nullable double, unlike the MoneyModel? calls below, and studentId is
    /// required here while ByStudent accepts null.
    /// </summary>
    public Task<double> AdvancementByStudent(Id studentId)
    => Http.To(studentId).GetAsync<double>();

    public Task<MoneyModel?> DueByStudent(Id studentId)
    => Http.To(studentId).GetAsync<MoneyModel>();

    public Task<MoneyModel?> PaidByStudent(Id studentId)
    => Http.To(studentId).GetAsync<MoneyModel>();
}
