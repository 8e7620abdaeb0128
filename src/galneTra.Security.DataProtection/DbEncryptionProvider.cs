/*
 * Encrypts string columns for the EF Core encryption library and ASP.NET Identity personal data,
 * both through one format. A string is protected by Cryptography, then UTF-8 encoded and Base64
 * wrapped, and decrypting reverses those steps. Byte-array encryption is not supported and throws
 * NotSupportedException.
 */
using System;
using System.Text;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Identity;
using SoftFluent.EntityFrameworkCore.DataEncryption;

namespace galneTra.Security.DataProtection
{
    public class DbEncryptionProvider : IEncryptionProvider, IPersonalDataProtector
    {
        private readonly Cryptography _cryptography;

        public DbEncryptionProvider(Cryptography cryptography)
        {
            _cryptography = cryptography;
        }

        public string Encrypt(string dataToEncrypt)
        {
            string protectedText = _cryptography.Protect(dataToEncrypt);
            byte[] bytes = Encoding.UTF8.GetBytes(protectedText);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Input that is not valid Base64 makes Convert.FromBase64String throw a FormatException
        /// before any unprotecting starts.
        /// </summary>
        public string Decrypt(string dataToDecrypt)
        {
            byte[] dataBytes = Convert.FromBase64String(dataToDecrypt);
            string protectedText = Encoding.UTF8.GetString(dataBytes);
            return _cryptography.Unprotect(protectedText);
        }

        public byte[] Encrypt(byte[] input)
        {
            throw new NotSupportedException();
        }

        public byte[] Decrypt(byte[] input)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Identity personal data uses the same Base64 format as the encrypted columns, so values
        /// from either path can be decrypted by the other.
        /// </summary>
        public string Protect(string data)
        {
            return Encrypt(data);
        }

        public string Unprotect(string data)
        {
            return Decrypt(data);
        }
    }
}
