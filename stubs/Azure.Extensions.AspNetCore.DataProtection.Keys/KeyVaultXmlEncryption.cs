// Stand-in for the Azure.Extensions.AspNetCore.DataProtection.Keys package: each data-protection key's XML is encrypted
// with a fresh AES-256 key, and that AES key is wrapped (RSA-OAEP) by the Key Vault key through the served
// Azure.Security.KeyVault.Keys CryptographyClient; decryption unwraps it the same way.
using System.Security.Cryptography;
using System.Xml.Linq;
using Azure.Core;
using Azure.Security.KeyVault.Keys.Cryptography;
using Microsoft.AspNetCore.DataProtection.KeyManagement;
using Microsoft.AspNetCore.DataProtection.XmlEncryption;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.DataProtection;

public static class AzureDataProtectionKeysBuilderExtensions
{
    /// <summary>Protects the key ring with the Key Vault key named by <paramref name="keyIdentifier"/>.</summary>
    public static IDataProtectionBuilder ProtectKeysWithAzureKeyVault(this IDataProtectionBuilder builder, Uri keyIdentifier, TokenCredential tokenCredential)
    {
        var client = new CryptographyClient(keyIdentifier, tokenCredential);
        builder.Services.AddSingleton(client);
        builder.Services.Configure<KeyManagementOptions>(o => o.XmlEncryptor = new AzureKeyVaultXmlEncryptor(client));
        return builder;
    }
}

internal sealed class AzureKeyVaultXmlEncryptor(CryptographyClient client) : IXmlEncryptor
{
    public EncryptedXmlInfo Encrypt(XElement plaintextElement)
    {
        using var aes = Aes.Create();
        aes.KeySize = 256;
        aes.GenerateKey();
        aes.GenerateIV();
        var value = aes.EncryptCbc(System.Text.Encoding.UTF8.GetBytes(plaintextElement.ToString(SaveOptions.DisableFormatting)), aes.IV);
        var wrapped = client.WrapKey(KeyWrapAlgorithm.RsaOaep, aes.Key);
        var element = new XElement("encryptedKey",
            new XComment(" This key is encrypted with Azure Key Vault. "),
            new XElement("kid", wrapped.KeyId),
            new XElement("key", Convert.ToBase64String(wrapped.EncryptedKey)),
            new XElement("iv", Convert.ToBase64String(aes.IV)),
            new XElement("value", Convert.ToBase64String(value)));
        return new EncryptedXmlInfo(element, typeof(AzureKeyVaultXmlDecryptor));
    }
}

internal sealed class AzureKeyVaultXmlDecryptor(IServiceProvider services) : IXmlDecryptor
{
    public XElement Decrypt(XElement encryptedElement)
    {
        var client = services.GetRequiredService<CryptographyClient>();
        // The stored kid is ignored, and the one registered client unwraps every key. The package
        // resolves a client from the kid, so keys wrapped under another key or version still
        // decrypt.
        var key = client.UnwrapKey(KeyWrapAlgorithm.RsaOaep, Convert.FromBase64String((string)encryptedElement.Element("key")!)).Key;
        using var aes = Aes.Create();
        aes.Key = key;
        var plain = aes.DecryptCbc(Convert.FromBase64String((string)encryptedElement.Element("value")!), Convert.FromBase64String((string)encryptedElement.Element("iv")!));
        return XElement.Parse(System.Text.Encoding.UTF8.GetString(plain));
    }
}
