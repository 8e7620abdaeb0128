/*
 * Exposes one export call, Receipt, which sends caller query filters and returns the response as a
 * raw stream rather than a deserialized model, passing a null result straight back to the caller.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using System.Text.Json;

namespace galneTra.App.Sdk.Finances;

public class ExportClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<ExportClient>(resilientHttpClient, jsonSerializerOptions)
{
    public Task<Stream?> Receipt(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).StreamAsync();
}
