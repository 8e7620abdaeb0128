/*
 * Gives Submission access through the single-type resilient client, with no form types and no
 * extra calls.
 */
using galneTra.Academics.Models.Admissions;
using galneTra.Platform.Standard.Http;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Admissions;

public class SubmissionClient(ResilientHttpClient httpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<Submission>(httpClient, jsonSerializerOptions);
