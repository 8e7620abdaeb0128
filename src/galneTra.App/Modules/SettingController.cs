/*
 * Wraps the platform settings controller and forwards every dependency as given, except the
 * business settings.
 */
using Microsoft.Extensions.Hosting;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Configs;
using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Settings;
using Metalface.AspNetCore.ServerTiming;   

namespace galneTra.App.Modules;

/// <summary>
/// The with expression gives the base a copy whose privacy policy and terms texts come from R, so
/// the injected BusinessSetting stays untouched. Server timing is optional and defaults to null.
/// </summary>
public class SettingController(IHostEnvironment environment,
        BusinessSetting businessSetting,
        SettingsService settingsService,
        AuthSetting authSetting,
        BillingSetting billingSetting,
        Factory factory,
        Data.Standard.Repository<ConfigItem> repository,
        IServerTimingRecorder? serverTiming = null)
    : galneTra.Platform.Configs.SettingController(environment, businessSetting with
    {
        PrivacyPolicyText = R.PrivacyPolicyText, TermsOfServiceText = R.TermsOfServiceText,
    }, settingsService, authSetting, billingSetting, factory, repository, serverTiming);
