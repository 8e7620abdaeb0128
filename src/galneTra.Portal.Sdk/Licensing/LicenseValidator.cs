/*
 * Checks a signed JSON license against a public key, its validity dates and a machine id, and
 * loads or stores that license as a file. Callers set inputs through chained setter methods, and
 * those values stay on the instance across calls. Build is the core step: it removes the signature
 * from the parsed JSON, verifies the remaining text, deserializes the LicenseKey and checks dates
 * and machine. LoadAsync reads the file text into Build. SaveAsync validates the current text
 * through Build before writing it to the file.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Shared.Licenses;
using galneTra.Security.Standard;
using Microsoft.Extensions.Logging;

namespace galneTra.Portal.Sdk.Licensing;

public class LicenseValidator
{
	private readonly Cryptography _crypto;

	private readonly ILogger<LicenseValidator> _logger;

	private Uri? _licenseFile;

	/// <summary>
	/// Holds the key set by WithKey or the last key produced by LoadAsync or SaveAsync. Those
	/// methods return it when they log and swallow an error, so it can hold an earlier result.
	/// </summary>
	private LicenseKey? _licenseKey;

	private string? _licenseText;

	private string? _machineUid;

	private string? _productName;

	private string? _publicKey;

	public LicenseValidator(Cryptography crypto, ILogger<LicenseValidator> logger)
	{
		_logger = logger;
		_crypto = crypto;
	}

	/// <summary>
	/// Each setter stores its argument on this instance and returns the same instance. Values
	/// persist for later Build, LoadAsync or SaveAsync calls.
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
			// These argument exceptions are caught below and rethrown as a signature
			// LicenseException, so callers of Build only ever see LicenseException.
			if (_machineUid.IsEmpty())
			{
				throw new ArgumentNullException("_machineUid");
			}
			if (_licenseText.IsEmpty())
			{
				throw new ArgumentNullException("_licenseText");
			}
			// The signature is checked against this exact re-serialized text. Property naming,
			// order and indentation from the shared settings must therefore reproduce what was
			// signed.
			JsonSerializerOptions jsonSerializerOptions = new Settings().JsonSetting;
			jsonSerializerOptions.WriteIndented = true;
			JsonObject jsonObject = JsonNode.Parse(_licenseText ?? throw new ArgumentNullException("_licenseText"), null, default(JsonDocumentOptions))?.AsObject() ?? throw new ArgumentNullException("_licenseText");
			// The signature property is read and then removed, so the text that is verified and
			// deserialized excludes it. If the signature is missing, null is passed to Verify.
			jsonObject.TryGetPropertyValue(LicenseKey.SignaturePropName, out var node);
			jsonObject.Remove(LicenseKey.SignaturePropName);
			if (!_crypto.Verify(jsonObject.ToJsonString(jsonSerializerOptions), node?.ToString(), _publicKey))
			{
				throw new LicenseException(R.License_signature_validation_error_, R.The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_);
			}
			LicenseKey licenseKey = JsonSerializer.Deserialize<LicenseKey>(jsonObject.ToJsonString(jsonSerializerOptions), jsonSerializerOptions) ?? throw new LicenseException(R.License_signature_validation_error_, R.The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_);
			// Both dates are compared with the current UTC time. A StartOn in the future or an
			// EndsOn in the past rejects the key.
			if (licenseKey.StartOn > DateTimeOffset.UtcNow)
			{
				throw new LicenseException(Lang.The_license_has_not_yet_started_, string.Format(Lang.This_license_is_valid_from__0__, licenseKey.StartOn.LocalDateTime()));
			}
			if (licenseKey.EndsOn < DateTimeOffset.UtcNow)
			{
				throw new LicenseException(R.Licensing_for_this_product_has_expired_, R.Your_license_is_expired__Please_contact_your_distributor_vendor_to_renew_the_license_);
			}
			// The configured machine id must equal the key's Machine value.
			if (!(_machineUid?.Equals(licenseKey.Machine) ?? false))
			{
				throw new LicenseException(R.This_license_is_not_valid_for_this_machine_, R.This_license_is_not_valid_for_this_machine__Please_contact_your_distributor_vendor_to_renew_the_license_);
			}
			return licenseKey;
		}
		catch (LicenseException ex)
		{
			// LicenseExceptions are logged and rethrown unchanged. Any other failure, such as
			// malformed JSON, becomes the generic signature-validation LicenseException.
			_logger.Error(ex);
			throw;
		}
		catch (Exception exception)
		{
			_logger.Error(exception);
			throw new LicenseException(R.License_signature_validation_error_, R.The_license_signature_and_data_does_not_match__This_usually_happens_when_a_license_file_is_corrupted_or_has_been_altered_);
		}
	}

	/// <summary>
	/// Replaces any text set by WithText with the file's contents. A missing file returns null and
	/// LicenseExceptions propagate. Other errors are logged, and the previously held _licenseKey is
	/// returned.
	/// </summary>
	public async Task<LicenseKey?> LoadAsync(CancellationToken token)
	{
		if (_machineUid == null)
		{
			throw new ArgumentNullException("_machineUid");
		}
		if (_licenseFile == null)
		{
			throw new ArgumentNullException("_licenseFile");
		}
		try
		{
			_licenseKey = WithText(await File.ReadAllTextAsync(_licenseFile.LocalPath, token)).Build(token);
		}
		catch (LicenseException ex)
		{
			_logger.Error(ex);
			throw;
		}
		catch (FileNotFoundException)
		{
			return null;
		}
		catch (Exception exception)
		{
			_logger.Error(exception);
		}
		return _licenseKey;
	}

	/// <summary>
	/// Build runs before the disk is touched, so an invalid license leaves the existing file in
	/// place. Missing arguments are logged and swallowed here rather than thrown, and the previous
	/// _licenseKey is returned.
	/// </summary>
	public async Task<LicenseKey?> SaveAsync(CancellationToken token)
	{
		try
		{
			if (_machineUid == null)
			{
				throw new ArgumentNullException("_machineUid");
			}
			if (_licenseFile == null)
			{
				throw new ArgumentNullException("_licenseFile");
			}
			if (_licenseText.IsEmpty())
			{
				throw new ArgumentNullException("_licenseText");
			}
			_licenseKey = Build(token);
			if (File.Exists(_licenseFile.LocalPath))
			{
				File.Delete(_licenseFile.LocalPath);
			}
			// Writes the original text, signature included, as UTF-8 so that a later LoadAsync can
			// verify it again.
			await File.WriteAllTextAsync(_licenseFile.LocalPath, _licenseText, Encoding.UTF8, token);
		}
		catch (LicenseException ex)
		{
			_logger.Error(ex);
			throw;
		}
		catch (Exception exception)
		{
			_logger.Error(exception);
		}
		return _licenseKey;
	}
}
