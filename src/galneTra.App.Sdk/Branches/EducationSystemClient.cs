/*
 * Exposes education systems through the generic resilient client only, and declares nothing beyond
 * the model, create and update form types passed to the base.
 */
using galneTra.Academics.ViewModels.Branches.EducationSystems;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Platform.Standard.Http;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Branches;

public class EducationSystemClient(ResilientHttpClient httpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<EducationSystemModel, EducationSystemCreateForm, EducationSystemUpdateForm>(httpClient, jsonSerializerOptions);
