/*
 * Validates a JSON license text against its signature, its start and end dates and a machine
 * identifier, and reads or writes the license file. Callers configure one instance through the
 * chaining With/For methods, which store values in shared fields, then call Build, LoadAsync or
 * SaveAsync. LoadAsync passes the file text to WithText and then to Build. SaveAsync runs Build on
 * text already set and only then replaces the file. A later configuration call overwrites the
 * stored value for every operation that follows.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Licenses;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Telemetry;
using galneTra.Security.Standard;
using Microsoft.Extensions.Logging;

namespace galneTra.Cms.Sdk.Licensing;

public class LicenseValidator
{
    private readonly Cryptography _crypto;
    private readonly ILogger<LicenseValidator> _logger;
    private Uri                _licenseFile;
    /// <summary>
    /// Holds the last key produced by LoadAsync or SaveAsync, and is what they return when a
    /// non-license failure is swallowed.
    /// </summary>
    private LicenseKey?        _licenseKey;
    private string             _licenseText;
    private string?            _machineUid;
    private string             _productName;
    private string             _publicKey;

    public LicenseValidator(Cryptography crypto, ILogger<LicenseValidator> logger)
    {
        _logger = logger;
        _crypto = crypto;
    }

    /// <summary>
    /// Each configuration method only stores its value and returns this, so calls chain in any
    /// order and nothing is checked until an operation runs.
    /// </summary>
    public LicenseValidator ForProduct(string productName)
    {
        _productName = productName;
        return this;
    }

    public LicenseValidator ForMachine(string machineUid)
    {
        _machineUid = machineUid;
        return this;
    }

    public LicenseValidator WithText(string licenseText)
    {
        _licenseText = licenseText;
        return this;
    }

    public LicenseValidator WithKey(LicenseKey licenseKey)
    {
        _licenseKey = licenseKey;
        return this;
    }

    public LicenseValidator WithPublicKey(string publicKey)
    {
        _publicKey = publicKey;
        return this;
    }

    public LicenseValidator WithFile(Uri licenseFile)
    {
        _licenseFile = licenseFile;
        return this;
    }

    public LicenseKey Build(CancellationToken token)
    {
        try
        {
            // A blank machine or text fails here, but the ArgumentNullException is caught below
            // and surfaces as the generic signature error, not as an argument error.
            if (_machineUid.IsBlank()) throw new ArgumentNullException(nameof(_machineUid));
            if (_licenseText.IsBlank()) throw new ArgumentNullException(nameof(_licenseText));

            var licenseText    = JsonNode.Parse(_licenseText ?? throw new ArgumentNullException(nameof(_licenseText)))?.AsObject();
            if (licenseText is null) throw new ArgumentNullException(nameof(_licenseText));

            // The signature is removed from the object before verifying, so only the remaining
            // properties are checked. A missing signature property leaves licenseSignature null,
            // and Verify receives null.
            licenseText.TryGetPropertyValue(LicenseKey.SignaturePropName, out var licenseSignature);
            licenseText.Remove(LicenseKey.SignaturePropName);

            // Verification runs over the indented serialization of the remaining properties, so
            // any change in a property's order or value alters the checked text.
            var verified = _crypto.Verify(licenseText.ToJsonString(new()
                                                                  {
                                                                      WriteIndented = true
                                                                  }),
                                          licenseSignature?.ToString(), _publicKey);
            if (!verified) throw new LicenseException(Lang.License_signature_validation_error_, Lang.The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_);

            // Deserialization reads the same node after the signature was removed, so the key
            // holds exactly the data that was verified.
            var key = JsonSerializer.Deserialize<LicenseKey>(licenseText.ToJsonString());
            if (key is null) throw new LicenseException(Lang.License_signature_validation_error_, Lang.The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_);

            // Both bounds are compared with the current UTC time, and the start check runs first.
            // A key whose StartOn is tomorrow throws the not-started error, and one whose EndsOn
            // was yesterday throws the expired error.
            if (key.StartOn > DateTimeOffset.UtcNow) throw new LicenseException(Lang.The_license_has_not_yet_started_, string.Format(Lang.This_license_is_valid_from__0__, key.StartOn.LocalDateTime()));
            if (key.EndsOn < DateTimeOffset.UtcNow) throw new LicenseException(Lang.Licensing_for_this_product_has_expired_, Lang.Your_license_is_expired__Please_contact_your_distributor_vendor_to_renew_the_license_);

            // A null _machineUid gives false through the ?? operator and is rejected, though the
            // blank check above already stops that case.
            if (!(_machineUid?.Equals(key.Machine) ?? false)) throw new LicenseException(Lang.This_license_is_not_valid_for_this_machine_, Lang.This_license_is_not_valid_for_this_machine__Please_contact_your_distributor_vendor_to_renew_the_license_);

            return key;
        }
        catch (LicenseException)
        {
            // License errors pass through unchanged, so callers see the specific reason. Anything
            // else, such as JSON parse errors or the null checks above, is logged and replaced
            // with the signature error.
            throw;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            throw new LicenseException(Lang.License_signature_validation_error_, Lang.The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_);
        }
    }

    public async Task<LicenseKey> LoadAsync(CancellationToken token)
    {
        if (_machineUid is null) throw new ArgumentNullException(nameof(_machineUid));
        if (_licenseFile is null) throw new ArgumentNullException(nameof(_licenseFile));

        try
        {
            // The read text is stored through WithText, so after loading, _licenseText holds the
            // file content for a later SaveAsync.
            _licenseKey = WithText(await File.ReadAllTextAsync(_licenseFile.LocalPath, token)).Build(token);
        }
        catch (LicenseException e)
        {
            _logger.Error(e);
            throw;
        }
        catch (FileNotFoundException)
        {
            // A missing file returns null without logging or throwing.
            return null;
        }
        catch (Exception ex)
        {
            // Other read failures are logged, and the method falls through to return whatever
            // _licenseKey held before.
            _logger.Error(ex);
        }

        return _licenseKey;
    }

    public async Task<LicenseKey> SaveAsync(CancellationToken token)
    {
        try
        {
            if (_machineUid is null) throw new ArgumentNullException(nameof(_machineUid));
            if (_licenseFile is null) throw new ArgumentNullException(nameof(_licenseFile));
            if (_licenseText.IsBlank()) throw new ArgumentNullException(nameof(_licenseText));

            // Build runs before the file is touched, so text that fails validation throws and
            // leaves the existing file in place.
            _licenseKey = Build(token);

            // The old file is deleted before writing. File.Delete does not throw when the file is
            // absent.
            File.Delete(_licenseFile.LocalPath);
            await File.WriteAllTextAsync(_licenseFile.LocalPath, _licenseText, Encoding.UTF8, token);
        }
        catch (LicenseException e)
        {
            _logger.Error(e);
            throw;
        }
        catch (Exception ex)
        {
            // Write errors are logged rather than thrown, and the key built above is still
            // returned even if the write failed.
            _logger.Error(ex);
        }

        return _licenseKey;
    }
}
