/*
 * Email client on the generic base that adds a student query and a boolean configuration check.
 * Both methods name their operation after themselves through nameof.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Communication.Notifications;

namespace galneTra.App.Sdk.Communication
{
    public class EmailClient : ResilientHttpClient<EmailModel>
    {
        public EmailClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : base(resilientHttpClient, jsonSerializerOptions) { }

        /// <summary>
        /// Chains filter callbacks, then the nullable enrollment status (value first, name second),
        /// then the status array (name first, array second). It enumerates StudentModel items, not
        /// the class's email model.
        /// </summary>
        public IAsyncEnumerable<StudentModel> Query(StudentStatus[]status, EnrollmentStatus? enrollmentStatus, params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).With(enrollmentStatus, nameof(enrollmentStatus)).With(nameof(status), status).EnumerateAsync<StudentModel>(nameof(Query));

        /// <summary>
        /// Sends a bare GetAsync and reads the reply as a bool.
        /// </summary>
        public Task<bool> IsConfigured() => Http.GetAsync<bool>(nameof(IsConfigured));
    }
}
