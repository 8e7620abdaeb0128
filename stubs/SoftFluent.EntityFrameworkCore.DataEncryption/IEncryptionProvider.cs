// Stand-in for the SoftFluent.EntityFrameworkCore.DataEncryption package: the column encryption provider contract
// that the project's own providers implement.
namespace SoftFluent.EntityFrameworkCore.DataEncryption;

/// <summary>Encrypts and decrypts column values.</summary>
public interface IEncryptionProvider
{
    byte[] Encrypt(byte[] input);
    byte[] Decrypt(byte[] input);
}
