/*
 * Keeps one shared pricing model describing this machine's license, filling it from a signed
 * license file or from seeded defaults. Pricing returns that model, first loading the file when
 * the model still names the free plan and the machine's license file exists. Restore asks the
 * server for this machine's license text, has the validator save it to the machine's license file,
 * then always calls Load. Load reads the file through the validator and copies its fields onto the
 * shared model, falling back to the first seeded pricing when no key comes back or loading throws.
 * Pricings streams the server's plans, or the seeded priced plans when none arrive.
 */
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Academics.ViewModels.Finances.Pricings.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Telemetry;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Platform.ViewModels.Shared.Licenses;
using System.IO;
using System.Net.Http.Json;
using Humanizer;
using System.Reactive.Linq;
using Microsoft.Extensions.Logging;

namespace galneTra.Portal.Sdk.Licensing;
public class LicenseSdkClient(ResilientHttpClient httpClient, Factory factory, BusinessSetting businessSetting, MachineSetting machineSetting, ConnectionStringsSetting connectionStringsSetting, LicenseValidator licenseValidator) : BaseAPI<Account, LicenseSdkClient>(factory)
{
    /// <summary>
    /// The same key is given to the validator when saving and when loading, so a file saved by
    /// Restore is checked against it again in Load.
    /// </summary>
    private const string PublicKey = "MIIBCgKCAQEA38w6hVBO0XlBSzVsV1Ycp26IEmSj3x2JkfwN/Em1drUskHXkGeXSY8oo21J76ogjrb/djjadoGTnykY3LIV/qjQFx+0kZHlzXOI727JtvLxK/66VJE2NQt0HQwC/UjjBaGUt0lq259i621bFCx6oz/MGBWaC0NcxFZqut+xWzpJbt1pRpRBRqHyxIiGfWnTXV6CqqD/k+6xJw79pzyM3nu9vfdPyOlQ+ioqcFzUlmv8yRla60LKX3F2mQH1PiuUJ3IeidfwJMrGlhv5t5IEvUuKiohpj2I8ZqafYhGZUKkzbWa60l0BTOF/rJslWt0qiRMo9z1T2O0JrcaC2Q1MB1QIDAQAB";

    private readonly BusinessSetting _businessSetting = businessSetting;
    private readonly ConnectionStringsSetting _connectionStringsSetting = connectionStringsSetting;
    private readonly ResilientHttpClient _httpClient = httpClient;
    /// <summary>
    /// Every method changes this one instance in place instead of replacing it, so a reference
    /// returned earlier reflects later loads.
    /// </summary>
    private readonly Lazy<PricingModel> _lazyPricing = new(factory.New<PricingModel>);
    private readonly LicenseValidator _licenseValidator = licenseValidator;
    private readonly MachineSetting _machineSetting = machineSetting;

    /// <summary>
    /// Builds a new model from the first seeded server pricing on each read.
    /// </summary>
    public PricingModel DefaultLicense => Map<PricingModel>(SdkSetting.ServerPricingSeed().First());

    public async Task<PricingModel> Pricing(CancellationToken token)
    {
        // A model already filled from a license no longer names the free plan, so later calls
        // return it without touching disk.
        if (_lazyPricing.Value.Name == R.Free && File.Exists(_connectionStringsSetting.LicenseFile(await _machineSetting.Id).LocalPath))
            return await Load(token);

        return _lazyPricing.Value;
    }

    public IAsyncEnumerable<PricingModel> Pricings(CancellationToken token) => Observable.Create<PricingModel>(async observer =>
    {
        // Set once the server yields anything, so seeded plans are used only if the server
        // produced nothing; items already sent before a failure are kept and not topped up.
        var anyPricing = false;
        try
        {
            await foreach (var pricing in _httpClient.WithControllerName("api/pricings")
                                                   .To(SdkSetting.Uri, _businessSetting.Product)
                                                   .WithTimeout(TimeSpan.FromSeconds(10))
                                                   .With(token)
                                                   .EnumerateAsync<PricingModel>(string.Empty)
                                                   .WithCancellation(token))
            {
                anyPricing = true;

                observer.OnNext(pricing);
            }
        }
        catch
        {
        }
        finally
        {
            // Running in finally makes the fallback cover timeouts, cancellation, server errors
            // and an empty response alike; seeds without an Amount are left out.
            if (!anyPricing)
                foreach (var pricing in SdkSetting.ServerPricingSeed().Where(e => e.Amount != null))
                    observer.OnNext(Map<PricingModel>(pricing));

            // Completing here ends the async stream on every path, including after a swallowed
            // exception.
            observer.OnCompleted();
        }
    }).ToAsyncEnumerable();

    public async Task Restore(CancellationToken token)
    {
        try
        {
            var machineId = await _machineSetting.Id;

            var licenseText = await _httpClient.WithControllerName("api/server")
                                               .To(SdkSetting.Uri, "key", machineId)
                                               .With(_machineSetting.Name, nameof(MachineSetting.Name))
                                               .With($"{_machineSetting.Domain}/{_machineSetting.UserName}", nameof(MachineSetting.Domain))
                                               .With(token)
                                               .WithTimeout(TimeSpan.FromSeconds(SettingBase.IsDev ? 3600 : 30))
                                               .GetAsync<string>(string.Empty);

            // Uses the same machine id, product, key and file path that Load uses.
            await _licenseValidator.ForMachine(machineId)
                                   .ForProduct(_businessSetting.Product)
                                   .WithPublicKey(PublicKey)
                                   .WithFile(_connectionStringsSetting.LicenseFile(machineId))
                                   .WithText(licenseText)
                                   .SaveAsync(token);
        }
        catch (Exception exception)
        {
            // A failed download or save is only logged; Load still runs against whatever file is
            // already on disk.
            _logger.LogWarning(exception, exception.Message);
        }

        // The model Load fills is the state Restore leaves behind.
        await Load(token);
    }

    public async Task<PricingModel> Load(CancellationToken token)
    {
        try
        {
            var licenseKey = await _licenseValidator.ForMachine(await _machineSetting.Id)
                                                    .ForProduct(_businessSetting.Product)
                                                    .WithPublicKey(PublicKey)
                                                    .WithFile(_connectionStringsSetting.LicenseFile(await _machineSetting.Id))
                                                    .LoadAsync(token);

            // No key means no usable license, so the seeded default is copied into the shared
            // instance.
            if (licenseKey == null)
            {
                Map(DefaultLicense, _lazyPricing.Value);

                return _lazyPricing.Value;
            }

            _lazyPricing.Value.Id = licenseKey.Id;
            _lazyPricing.Value.ProductName = licenseKey.Product;
            _lazyPricing.Value.Name = licenseKey.Name;
            _lazyPricing.Value.Description = licenseKey.Description;
            // The ordering comes from the seed with the same name, or 0 when no seed matches.
            _lazyPricing.Value.ListingOrder = SdkSetting.ServerPricingSeed().FirstOrDefault(p => p.Name == licenseKey.Name)?.ListingOrder ?? 0;

            // Cleared first so repeated loads replace the limits instead of appending duplicates.
            _lazyPricing.Value.Limits.Clear();
            foreach (var limit in licenseKey.Limits)
                _lazyPricing.Value.Limits.Add(new()
                {
                    Number = limit.Key,
                    Name = string.Format(R.Up_to__0___1_, limit.Value, R.ResourceManager.GetString(limit.Key).Pluralize()?.ToLower()),
                    Value = limit.Value
                });

            _lazyPricing.Value.Attributes.Clear();
            foreach (var attribute in licenseKey.Attributes)
                _lazyPricing.Value.Attributes.Add(new()
                {
                    Name = attribute.Key,
                    Value = attribute.Value
                });
        }
        catch (Exception exception)
        {
            // Any failure resets the shared model to the seeded default, so callers still get a
            // model.
            _logger.Error(exception);

            Map(DefaultLicense, _lazyPricing.Value);
        }

        return _lazyPricing.Value;
    }
}
