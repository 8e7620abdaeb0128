/*
 * Typed client for paychecks that hands the shared resilient HTTP client and JSON options to the
 * generic base and adds lookups on top of it. Each method builds a request on the base's Http
 * member, chaining To with ids and With with named values, then ends with one terminal call that
 * reads or streams the result.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using System.Text.Json;
namespace galneTra.App.Sdk.Hr
{
    public class PaycheckClient : ResilientHttpClient<PaycheckModel, PaycheckCreateForm, PaycheckUpdateForm>
    {
        public PaycheckClient(ResilientHttpClient resilientHttpClient,
                               JsonSerializerOptions jsonSerializerOptions)
            : base(resilientHttpClient, jsonSerializerOptions)
        { }



        public IAsyncEnumerable<PaycheckModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http
                .With(queryFilterFuncs)
                .EnumerateAsync<PaycheckModel>();
        public Task<DateTimeOffset?> Last(Id staffId) => Http.To(staffId).GetAsync<DateTimeOffset?>();
        public Task<DateTimeOffset?> Next(Id staffId) => Http.To(staffId).GetAsync<DateTimeOffset?>();
        /// <summary>
        /// The pay day goes to With under the name "payDay" from nameof, so renaming the argument
        /// changes the name passed; the result is a create form, not a stored paycheck.
        /// </summary>
        public Task<PaycheckCreateForm> Preview(Id staffId, DateTimeOffset payDay) => Http.To(staffId)
                                                                                                 .With(payDay, nameof(payDay))
                                                                                                 .GetAsync<PaycheckCreateForm>();
        public Task<double> Advancement(Id schoolId) => Http.To(schoolId).GetAsync<double>();
        public Task<double> TotalDue(Id schoolId) => Http.To(schoolId).GetAsync<double>();
    }
}
