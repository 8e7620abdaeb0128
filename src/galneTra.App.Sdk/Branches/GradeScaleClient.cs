/*
 * Exposes grade scales through the generic resilient client only, fixing the model, create-form
 * and update-form types and adding no calls.
 */
using galneTra.Academics.ViewModels.Branches.GradeScales;
using galneTra.Academics.ViewModels.Branches.GradeScales.Forms;
using galneTra.Platform.Standard.Http;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Branches;

public class GradeScaleClient(ResilientHttpClient httpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<GradeScaleModel, GradeScaleCreateForm, GradeScaleUpdateForm>(httpClient, jsonSerializerOptions);
