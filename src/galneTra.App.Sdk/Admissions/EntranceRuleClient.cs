/*
 * Exposes entrance rules through the generic resilient client alone and adds no calls of its own.
 */
using galneTra.Academics.ViewModels.Admissions.Forms;
using galneTra.Academics.ViewModels.Admissions.EntranceRules;
using galneTra.Platform.Standard.Http;
using System.Net.Http.Json;
using System.Text.Json;
using galneTra.Academics.ViewModels.Admissions.EntranceRules.Forms;

namespace galneTra.App.Sdk.Admissions;

/// <summary>
/// The type arguments fix the model and the create and update forms.
/// </summary>
public class EntranceRuleClient(ResilientHttpClient httpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<EntranceRuleModel, EntranceRuleCreateForm, EntranceRuleUpdateForm>(httpClient, jsonSerializerOptions);
