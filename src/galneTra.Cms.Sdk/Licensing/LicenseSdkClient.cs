/*
 * Keeps one shared PricingModel in step with a signed licence. Restore downloads the machine's
 * licence text and hands it to the validator, together with the machine id, the product, the
 * embedded key and the machine's licence file, to save; then it calls Load. Load reads that file
 * back through the same validator chain and copies the licence onto the shared model. When there
 * is no licence or anything fails, Load copies the first seeded plan onto the model instead.
 * Pricing returns that shared model, and Pricings streams the server's plans or, failing that, the
 * seeded ones.
 */
using galneTra.Cms.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Finances.Pricings;
using galneTra.Platform.ViewModels.Shared;
using Humanizer;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Cms.Sdk.Licensing;

public class LicenseSdkClient : BaseAPI<Account, LicenseSdkClient>
{
    private readonly BusinessSetting _businessSetting;
    private readonly ISetting<CmsSdkSetting> _cmsSdkSetting;
    private readonly ConnectionStringsSetting _connectionStringsSetting;
    private readonly ResilientHttpClient _httpClient;
    /// <summary>
    /// The factory creates this instance once. Load then changes it in place and never replaces it,
    /// so references returned by Pricing always show the latest Load.
    /// </summary>
    private readonly Lazy<PricingModel> _lazyPricing;
    private readonly LicenseValidator _licenseValidator;
    private readonly MachineSetting _machineSetting;

    public LicenseSdkClient
    (
        ResilientHttpClient httpClient,
        Factory factory,
        BusinessSetting businessSetting,
        MachineSetting machineSetting,
        ISetting<CmsSdkSetting> cmsSdkSetting,
        ConnectionStringsSetting connectionStringsSetting,
        LicenseValidator licenseValidator
    ) : base(factory)
    {
        _httpClient = httpClient;
        _licenseValidator = licenseValidator;
        _businessSetting = businessSetting;
        _machineSetting = machineSetting;
        _cmsSdkSetting = cmsSdkSetting;
        _connectionStringsSetting = connectionStringsSetting;
        _lazyPricing = new Lazy<PricingModel>(factory.New<PricingModel>);
    }

    #region Properties

    /// <summary>
    /// Maps the first seeded plan again on every read, so each access returns a new object.
    /// </summary>
    public PricingModel DefaultLicense => Map<PricingModel>(CmsSdkSetting.LicensePricingSeed().First());

    #endregion

    #region Methods

    /// <summary>
    /// Returns the shared instance as it is; until Load runs it holds only what the factory set.
    /// </summary>
    public PricingModel Pricing(CancellationToken token) => _lazyPricing.Value;

    public IAsyncEnumerable<PricingModel> Pricings(CancellationToken token) => Observable.Create<PricingModel>(
        async observer =>
        {
            // Records whether the server sent at least one plan, which decides in the finally
            // block whether the seeded plans are emitted.
            var anyPricing = false;
            try
            {
                await foreach (var p in _httpClient
                    .WithControllerName("api/pricings")
                    .To(CmsSdkSetting.Uri, _businessSetting.Product)
                    .WithTimeout(TimeSpan.FromMilliseconds(10))
                    .With(token)
                    .GetManyAsync<PricingModel>(string.Empty))
                {
                    anyPricing = true;
                    observer.OnNext(p);
                }
            }
            catch { return; }
            finally
            {
                // This block runs after a normal end and also after the empty catch returns. So an
                // empty or failed request still emits the seeded plans and completes the stream.
                // Example: if the server fails after sending two plans, anyPricing is true, so no
                // seeds are added and the stream just completes.
                if (!anyPricing)
                    foreach (var p in CmsSdkSetting.LicensePricingSeed())
                        observer.OnNext(Map<PricingModel>(p));
                observer.OnCompleted();
            }
        }).ToAsyncEnumerable();

    public async Task Restore(CancellationToken token)
    {
        try
        {
            // The machine id goes into the path, and the machine name and "domain/user" are sent
            // under Name and Domain. The timeout is one hour when SettingBase.IsDev is set and 30
            // seconds otherwise.
            var licenseText = await _httpClient
                .WithControllerName("api/server")
                .To(CmsSdkSetting.Uri, "key", await _machineSetting.Id!)
                .With(_machineSetting.Name!, "Name")
                .With(_machineSetting.Domain + "/" + _machineSetting.UserName, "Domain")
                .With(token)
                .WithTimeout(TimeSpan.FromSeconds((SettingBase.IsDev ? 60 * 60 : 30)))
                .GetAsync<string>(string.Empty);
            // The chain binds the machine id, product, key, licence file path and downloaded text
            // before SaveAsync. Any exception from the download or the save is only logged.
            await _licenseValidator.ForMachine(await _machineSetting.Id!).ForProduct(_businessSetting.Product!).WithPublicKey("MIIBCgKCAQEA38w6hVEU1PuNAkPhF0Adg27KKfNh8h7NhouZ/Uy5zsCraRJlGcTXF3qt46A12drenl/ufvxdkNSlqzV8XKW/tfCAx+6kEUcgTMT338MjxAhJ/52ERZ1VXc5JQxH/RzaXtWSh2ln637e414bUCh2qb/UIYKyV5PcdUBsje+bHfuNug1oDcGLEdTwsQpAlYhJCU9TieW/x+1bNp30snfN9xr5ieoWiMkZ+yqkuGqJjnb8nCgt35SGF5O7xZF8KtaSA8ZozgkxQYrWknz3x8YImQcFiupnj9C3OdjxLoSJFBubePf68q1AQTZ/jUmzEs0rhJXo8r8N3N9ZbaiS3A1OJ4OWMQHNY").WithFile(_connectionStringsSetting.LicenseFile(await _machineSetting.Id!)!).WithText(licenseText).SaveAsync(token);
        }
        catch (Exception ex) { _logger.LogWarning(ex, ex.Message); }
        // Load runs whether or not the download succeeded, so the model always reflects the stored
        // file or the default.
        await Load(token);
    }

    public async Task<PricingModel> Load(CancellationToken token)
    {
        try
        {
            var licenseKey = await _licenseValidator.ForMachine(await _machineSetting.Id!).ForProduct(_businessSetting.Product!).WithPublicKey("MIIBCgKCAQEA38w6hVEU1PuNAkPhF0Adg27KKfNh8h7NhouZ/Uy5zsCraRJlGcTXF3qt46A12drenl/ufvxdkNSlqzV8XKW/tfCAx+6kEUcgTMT338MjxAhJ/52ERZ1VXc5JQxH/RzaXtWSh2ln637e414bUCh2qb/UIYKyV5PcdUBsje+bHfuNug1oDcGLEdTwsQpAlYhJCU9TieW/x+1bNp30snfN9xr5ieoWiMkZ+yqkuGqJjnb8nCgt35SGF5O7xZF8KtaSA8ZozgkxQYrWknz3x8YImQcFiupnj9C3OdjxLoSJFBubePf68q1AQTZ/jUmzEs0rhJXo8r8N3N9ZbaiS3A1OJ4OWMQHNY").WithFile(_connectionStringsSetting.LicenseFile(await _machineSetting.Id!)!).LoadAsync(token);
            // A null result means no usable stored licence. The default plan is copied onto the
            // shared instance rather than replacing it.
            if (licenseKey == null)
            {
                Map(DefaultLicense, _lazyPricing.Value);
                return _lazyPricing.Value;
            }
            _lazyPricing.Value.Id = licenseKey.Id;
            _lazyPricing.Value.ProductName = licenseKey.Product;
            _lazyPricing.Value.Name = licenseKey.Name;
            _lazyPricing.Value.Description = licenseKey.Description;
            // The listing order comes from the seeded plan with the same name; a plan name that is
            // not seeded gets 0.
            _lazyPricing.Value.Order = CmsSdkSetting.LicensePricingSeed().FirstOrDefault(p => p.Name == licenseKey.Name)?.ListingOrder ?? 0;
            // The limits and attributes are cleared before they are refilled, so repeated Loads do
            // not pile up entries. Each limit key is kept as Number and also looked up as a
            // resource name, whose pluralized lowercase text fills the "up to" format together
            // with the value.
            _lazyPricing.Value.Limits.Clear();
            foreach (var l in licenseKey.Limits)
                _lazyPricing.Value.Limits.Add(new PricingLimitModel { Name = String.Format(galneTra.Platform.Geo.Standard.Lang.Up_to__0___1_, l.Value, galneTra.Platform.Geo.Standard.Lang.ResourceManager.GetString(l.Key)!.Pluralize().ToLower()), Number = l.Key, Value = l.Value });
            _lazyPricing.Value.Attributes.Clear();
            foreach (var a in licenseKey.Attributes)
                _lazyPricing.Value.Attributes.Add(new PricingAttributeModel { Name = a.Key, Value = a.Value });
        }
        catch (Exception ex) 
        {
            // A failure partway through the copy also ends here, and the shared instance is reset
            // to the default plan.
            _logger.Error(ex);
            Map(DefaultLicense, _lazyPricing.Value);
        }
        return _lazyPricing.Value;
    }
    #endregion
}
