/*
 * Encryption provider whose Encrypt and Decrypt both throw NotSupportedException, so writing or
 * reading any encrypted value through it fails.
 */
using SoftFluent.EntityFrameworkCore.DataEncryption;

namespace galneTra.Data.Standard.Definitions;

public class NoopEncryptionProvider : IEncryptionProvider
{
    public byte[] Encrypt(byte[] input)
    {
        throw new NotSupportedException();
    }

    public byte[] Decrypt(byte[] input)
    {
        throw new NotSupportedException();
    }
}
