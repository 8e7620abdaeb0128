// Stand-in for the SoftFluent.EntityFrameworkCore.DataEncryption package: UseEncryption puts a value converter on every
// [Encrypted] string or byte[] property, so its column is stored encrypted by the given provider and read back plain.
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using SoftFluent.ComponentModel.DataAnnotations;

namespace SoftFluent.EntityFrameworkCore.DataEncryption;

public static class ModelBuilderExtensions
{
    public static ModelBuilder UseEncryption(this ModelBuilder modelBuilder, IEncryptionProvider encryptionProvider)
    {
        ArgumentNullException.ThrowIfNull(encryptionProvider);
        foreach (var property in modelBuilder.Model.GetEntityTypes().SelectMany(e => e.GetDeclaredProperties()))
        {
            if (property.PropertyInfo?.GetCustomAttribute<EncryptedAttribute>() is null)
                continue;
            if (property.ClrType == typeof(string))
                property.SetValueConverter(new ValueConverter<string, string>(v => encryptionProvider.Encrypt(v), v => encryptionProvider.Decrypt(v)));
            else if (property.ClrType == typeof(byte[]))
                property.SetValueConverter(new ValueConverter<byte[], byte[]>(v => encryptionProvider.Encrypt(v), v => encryptionProvider.Decrypt(v)));
        }
        return modelBuilder;
    }
}
