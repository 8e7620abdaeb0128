/*
 * Wraps RSA key generation, signing, verification and encryption, ASP.NET Core data protection,
 * and SHA-256 hashing for strings, passing every key, signature and ciphertext as Base64 text.
 * Generate exports PKCS#1 keys in the same form that Sign and Verify import. Decrypt reads its
 * private key from the injected setting on every call. Protect and Unprotect share one protector
 * that is created lazily on first use.
 */
using System.Security.Cryptography;
using System.Text;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.AspNetCore.DataProtection;
namespace galneTra.Security.Standard;
public class Cryptography
{
	public Cryptography(ISetting<CryptographySetting> cryptographySetting, IFactory<IDataProtectionProvider> dataProtection)
	{
		_cryptographySetting = cryptographySetting;
		// Neither the provider nor the protector is built until Protect or Unprotect first runs.
		// Text protected under this class-name purpose can only be unprotected by a protector with
		// the same purpose.
		_dataProtection = new(() => dataProtection.New().CreateProtector(nameof(Cryptography)));
	}

	public (string privateKey, string publicKey) Generate()
	{
		using var rsa = RSA.Create(_keySize);
		return (Convert.ToBase64String(rsa.ExportRSAPrivateKey()), Convert.ToBase64String(rsa.ExportRSAPublicKey()));
	}

	public string Sign(string inputData, string privateKey)
	{
		using var rsa = RSA.Create();
		rsa.ImportRSAPrivateKey(Convert.FromBase64String(privateKey), out _);
		var data = Encoding.UTF8.GetBytes(inputData);
		// The signature is RSA PKCS#1 v1.5 over the SHA-256 hash of the UTF-8 bytes. Verify must
		// use the same encoding, hash and padding, or it returns false.
		return Convert.ToBase64String(rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
	}

	public bool Verify(string inputData, string signature, string publicKey)
	{
		using var rsa = RSA.Create();
		rsa.ImportRSAPublicKey(Convert.FromBase64String(publicKey), out _);
		return rsa.VerifyData(Encoding.UTF8.GetBytes(inputData), Convert.FromBase64String(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
	}

	public string Protect(string plainText)
		=> plainText.IsEmpty() ? string.Empty : _dataProtection.Value.Protect(plainText);

	public string Unprotect(string cipherText)
		=> cipherText.IsEmpty() ? string.Empty : _dataProtection.Value.Unprotect(cipherText);

	public string Encrypt(string data)
	{
		using var rsa = RSA.Create();
		// The public key is the PKCS#1 Base64 text embedded here. No setting is read.
		rsa.ImportRSAPublicKey(Convert.FromBase64String("MIIBCgKCAQEA38w6hVBO0XlBSzVsV1Ycp26IEmSj3x2JkfwN/Em1drUskHXkGeXSY8oo21J76ogjrb/djjadoGTnykY3LIV/qjQFx+0kZHlzXOI727JtvLxK/66VJE2NQt0HQwC/UjjBaGUt0lq259i621bFCx6oz/MGBWaC0NcxFZqut+xWzpJbt1pRpRBRqHyxIiGfWnTXV6CqqD/k+6xJw79pzyM3nu9vfdPyOlQ+ioqcFzUlmv8yRla60LKX3F2mQH1PiuUJ3IeidfwJMrGlhv5t5IEvUuKiohpj2I8ZqafYhGZUKkzbWa60l0BTOF/rJslWt0qiRMo9z1T2O0JrcaC2Q1MB1QIDAQAB"), out _);
		// With PKCS#1 v1.5 padding, the UTF-8 input must fit in one RSA block minus 11 padding
		// bytes. Longer input throws.
		return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(data), RSAEncryptionPadding.Pkcs1));
	}

	public string Decrypt(string base64Data)
	{
		using var rsa = RSA.Create();
		rsa.ImportRSAPrivateKey(Convert.FromBase64String(_cryptographySetting.Value.PrivateKey), out _);
		// Expects the Base64 of a single PKCS#1 v1.5 block, as Encrypt produces, and reads the
		// decrypted bytes back as UTF-8.
		return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(base64Data), RSAEncryptionPadding.Pkcs1));
	}

	public string? Hash(string data)
	{
		// Returns null, not the hash of an empty string, for input IsEmpty accepts.
		if (data.IsEmpty())
			return null;
		using var sha256 = SHA256.Create();
		return Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(data)));
	}

	readonly ISetting<CryptographySetting> _cryptographySetting;
	readonly Lazy<IDataProtector> _dataProtection;
	/// <summary>
	/// Only Generate uses this size. Sign, Verify and Decrypt use whatever size the imported key
	/// has.
	/// </summary>
	readonly int _keySize = 2048;
}
