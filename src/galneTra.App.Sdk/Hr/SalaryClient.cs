/*
 * Typed client for salaries built on the generic base with the shared HTTP client and JSON
 * options, adding filtered listing plus per-school and per-staff lookups that each chain To and a
 * terminal get or enumerate call on Http.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Identifier;
using System.Text.Json;

namespace galneTra.App.Sdk.Hr
{
    public class SalaryClient : ResilientHttpClient<SalaryModel, SalaryCreateForm, SalaryUpdateForm>
    {


        public SalaryClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
            : base(resilientHttpClient, jsonSerializerOptions)
        { }


        public IAsyncEnumerable<SalaryModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http
                .With(queryFilterFuncs)
                .EnumerateAsync<SalaryModel>();

        public Task<double> Advancement(Id schoolId) => Http.To(schoolId).GetAsync<double>();
        public Task<double> Due(Id schoolId) => Http.To(schoolId).GetAsync<double>();
        /// <summary>
        /// Returns a TimeInterval for the staff member rather than a number, unlike the two
        /// school-level lookups above.
        /// </summary>
        public Task<TimeInterval> Frequency(Id staffId) => Http.To(staffId).GetAsync<TimeInterval>();
    }
}
