// Stand-in for the SoftFluent.EntityFrameworkCore.DataEncryption package: the column encryption provider contract
// that the project's own providers implement.
using System.Text;

namespace SoftFluent.EntityFrameworkCore.DataEncryption;

/// <summary>Encrypts and decrypts column values.</summary>
public interface IEncryptionProvider
{
    byte[] Encrypt(byte[] input);
    byte[] Decrypt(byte[] input);

    /// <summary>A string column: the UTF-8 bytes encrypted, stored as Base64 (a provider may encrypt strings itself).</summary>
    string Encrypt(string input) => Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(input)));
    string Decrypt(string input) => Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(input)));
}
