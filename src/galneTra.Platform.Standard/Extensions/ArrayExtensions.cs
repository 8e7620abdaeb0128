/*
 * Reads a whole stream into a byte array, wraps arrays in a MemoryStream, and hashes streams as
 * Base64 MD5 or lowercase hex SHA-1.
 */
using System.Security.Cryptography;

namespace galneTra.Platform.Standard.Extensions;

public static class ArrayExtensions
{
    #region Streams Conversion Methods

    public static byte[] AsByteArray(Stream stream, int initialLength = -1)
    {
        // Zero or a negative length falls back to 32768 bytes.
        if (initialLength < 1)
        {
            initialLength = 1024 * 32;
        }

        var buffer = new byte[initialLength];
        var read = 0;
        int chunk;

        while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
        {
            read += chunk;

            if (read != buffer.Length)
            {
                continue;
            }

            // The buffer is full, so one byte is probed; at end of stream the full buffer is
            // already the exact size and is returned without a trim copy.
            var nextByte = stream.ReadByte();
            if (nextByte == -1)
            {
                return buffer;
            }

            // Grows by doubling, e.g. 32768 to 65536, storing the probed byte at index read.
            var newBuffer = new byte[buffer.Length * 2];
            Array.Copy(buffer, newBuffer, buffer.Length);
            newBuffer[read] = (byte)nextByte;
            buffer = newBuffer;
            read++;
        }

        // Copies only the filled bytes.
        var trimmed = new byte[read];
        Array.Copy(buffer, trimmed, read);
        return trimmed;
    }

    public static MemoryStream AsMemoryStream(this byte[] array)
    {
        return new MemoryStream(array);
    }

    public static string Md5Hash(this Stream stream)
    {
#pragma warning disable CA5351

        using var md5 = MD5.Create();

        return Convert.ToBase64String(md5.ComputeHash(stream));
#pragma warning restore CA5351
    }

    public static string Sha1Hex(this Stream stream)
    {
#pragma warning disable CA5350
        using var sha1 = SHA1.Create();

        // Twenty hash bytes give 40 hex characters once the dashes are removed.
        return BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", "")
            .ToLowerInvariant();
#pragma warning restore CA5350
    }

    #endregion Streams Conversion Methods
}
